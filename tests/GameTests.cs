using System;
using System.IO;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    StringWriter output = new StringWriter();
    Prototype p;

    public GameTests()
    {
        Time.timeScale = 1;
        AudioListener.pause = false;
        Console.SetOut(output);
        SceneManager.LoadScene("Prototype");
    }

    GameObject[] pages => GameObject.FindGameObjectsWithTag("Paper");
    string scene => SceneManager.GetActiveScene().name;

    void play(float difficulty = 0)
    {
        new GameObject().AddComponent<SceneChanger>().setDifficulty(difficulty);
        p = Prototype.build();
        Engine.frame();
    }

    void assertEventLogged(int difficulty, int pages)
    {
        // The whole captured output is compared, so any second event or other console line makes
        // the check fail.
        Assert.Equal("app event fb_mobile_level_achieved: [fb_level, " + difficulty + "], [pages, " + pages + "]", output.ToString().Trim());
    }

    void assertRunning() => Assert.True(Time.timeScale == 1 && !AudioListener.pause);

    [Fact]
    public void splashLoadsTheMenuAfterThreeSecondsOfPlay()
    {
        new GameObject().AddComponent<SSScript>();
        // With a time scale of 0, these 200 frames add no time.
        Time.timeScale = 0;
        Engine.frame(200);
        Time.timeScale = 1;
        // 145 frames are 2.9 s, still before the switch; 10 more reach 3.1 s, and the splash
        // script has loaded MainMenu by then.
        Engine.frame(145);
        Assert.Equal("Prototype", scene);
        Engine.frame(10);
        Assert.Equal("MainMenu", scene);
    }

    [Theory]
    [InlineData(1, 40)]
    [InlineData(2, 30)]
    [InlineData(3, 20)]
    [InlineData(4, 15)]
    public void eightPagesLieOnDifferentSpawnPointsWithTheChosenSoundRange(float difficulty, float range)
    {
        play(difficulty);
        Transform[] points = GameObject.FindGameObjectsWithTag("Spawner").Select(s => s.transform).ToArray();
        Assert.Equal(8, pages.Length);
        // For each page, this finds the spawn point with the same position and rotation. Exactly
        // eight distinct matches means every page sits on its own point out of the ten.
        Assert.Equal(8, pages.Select(page => Array.FindIndex(points, s => s.position.Equals(page.transform.position) && s.rotation.Equals(page.transform.rotation))).Distinct().Count(i => i >= 0));
        Assert.All(pages, page => Assert.Equal(range, page.GetComponentInChildren<AudioSource>().maxDistance));
    }

    [Fact]
    public void theLoadingBarShowsProgressUntilTheSceneLoadsAndTheEndButtonsLoadTheirs()
    {
        SceneChanger menu = new GameObject().AddComponent<SceneChanger>();
        menu.slider = menu.gameObject.AddComponent<Slider>();
        menu.playForest("Forest");
        Engine.frame();
        // After one frame, progress is 0.3 and the bar shows 0.3 / 0.9 = 1/3; after three frames,
        // progress is 0.9 and the bar is full; the fourth frame loads the scene.
        Assert.Equal(1 / 3f, menu.slider.value, 4);
        Engine.frame(2);
        Assert.Equal(1, menu.slider.value);
        Engine.frame();
        Assert.Equal("Forest", scene);
        // Both end buttons load their scene at once, with no frame in between.
        menu.mainMenu();
        Assert.Equal("MainMenu", scene);
        menu.retryForest();
        Assert.Equal("Prototype", scene);
    }

    [Fact]
    public void onlyAPageCountsAndEachKeepsOneStalker()
    {
        play();
        p.touch(p.tree);
        Assert.Equal(0, p.papers.pagesNumber);
        GameObject page = pages[0];
        p.papers.player.position = new Vector3(5, 0, 7);
        p.touch(page);
        Assert.True(p.papers.paperSound.isPlaying);
        Assert.Equal(new[] { "Pages 1/8", "1/8", "1/8" }, new[] { p.papers.pages.text, p.papers.pages2.text, p.papers.pages3.text });
        Assert.DoesNotContain(page, pages);
        Assert.True(p.notes[0].activeSelf);
        Assert.True(Time.timeScale == 0 && AudioListener.pause);
        // A second page is touched while the first note still pauses time. Exactly one active
        // stalker must exist afterwards, 20 units along x from the player at (5, 0, 7), and the
        // built original stays hidden.
        p.touch(pages[0]);
        Assert.Equal(new Vector3(25, 0, 7), Assert.Single(GameObject.FindGameObjectsWithTag("Slenderman")).transform.position);
        Assert.False(p.papers.slenderman.activeSelf);
        // Going to the menu must undo the page pause.
        p.sceneChanger.mainMenu();
        assertRunning();
    }

    [Fact]
    public void theEighthPageWinsOnce()
    {
        play(2.7f);
        foreach (GameObject page in pages) p.touch(page);
        Assert.True(p.notes[7].activeSelf && p.papers.gameCompleteMusic.isPlaying && p.papers.gameCompleteCanvas.activeSelf);
        Assert.All(new[] { "IntenseMusic", "MainAudio", "ScaryImages" }, tag => Assert.Null(GameObject.FindWithTag(tag)));
        // The game is completed a second time, yet only one event may be logged; difficulty 2.7 is
        // logged as 2, not rounded to 3.
        p.papers.GameComplete();
        assertEventLogged(2, 8);
        p.sceneChanger.retryForest();
        assertRunning();
    }

    [Fact]
    public void pauseResumesAPagePauseAndPausesPlayUntilTheMenuRestoresTime()
    {
        play();
        p.touch(pages[0]);
        p.pause.onPause();
        assertRunning();
        p.pause.onPause();
        Assert.True(Time.timeScale == 0 && AudioListener.pause);
        p.returnToMainMenu.returnToMainMenu();
        assertRunning();
        Assert.Equal("MainMenu", scene);
    }

    [Fact]
    public void theUnseenStalkerWalksWhileTimeRunsAndEndsTheGameWithinFive()
    {
        play();
        p.stalker.redScreen3.color = new Color { a = 0.5f };
        p.touch(pages[0]);
        // The page pause sets the time scale to 0, so these ten frames add no time and the copy
        // must not move.
        Engine.frame(10);
        Assert.Equal(new Vector3(20, 3.8f, 0), p.stalkerCopy.transform.position);
        p.pause.onPause();
        // Fifty frames at scale 1 are one second of play, after which z must be 4 and the first
        // overlay's alpha 0.25.
        Engine.frame(50);
        Assert.Equal(4, p.stalkerCopy.transform.position.z, 3);
        Assert.Equal(0.25f, p.stalker.redScreen.color.a, 3);
        Assert.False(p.stalker.gameOverCanvas.activeSelf);
        // Placing the player within five units of the copy ends the game on the next frame.
        p.papers.player.position = new Vector3(18, 0, 4);
        Engine.frame();
        Assert.True(p.stalker.gameOverCanvas.activeSelf);
    }

    [Fact]
    public void theSeenStalkerWithin25FillsTheOverlayAndEndsTheGameOnce()
    {
        play(3);
        p.touch(pages[0]);
        p.pause.onPause();
        p.stalkerCopy.SendMessage("OnBecameVisible");
        p.papers.player.position = new Vector3(-10, 0, 0);
        Engine.frame(10);
        Assert.Equal(0, p.stalker.redScreen.color.a);
        p.papers.player.position = Vector3.zero;
        Engine.frame(50);
        // The stub's forward is (sin yaw, 0, cos yaw), so an x of -1 means a yaw of -90°, facing
        // the player on the copy's -x side.
        Assert.Equal(-1, p.stalkerCopy.transform.forward.x, 3);
        Assert.Equal(0.5f, p.stalker.redScreen2.color.a, 3);
        Assert.False(p.stalker.gameOverCanvas.activeSelf);
        // 1.2 more seconds of being seen end the game, and the logged event carries difficulty 3
        // and one page.
        Engine.frame(60);
        Assert.True(p.stalker.gameOverCanvas.activeSelf && p.stalker.gameover.isPlaying);
        Assert.Null(GameObject.FindWithTag("MainAudio"));
        assertEventLogged(3, 1);
    }

    [Fact]
    public void aScareImageShowsEvery180SecondsForHalfASecond()
    {
        play();
        // 8995 frames are 179.9 s with no image shown; 10 more reach 180.1 s with exactly one; 25
        // more, half a second, hide it again; 9000 frames, another 180 s, show one again.
        Engine.frame(8995);
        Assert.DoesNotContain(p.scares, image => image.activeSelf);
        Engine.frame(10);
        Assert.Single(p.scares, image => image.activeSelf);
        Engine.frame(25);
        Assert.DoesNotContain(p.scares, image => image.activeSelf);
        Engine.frame(9000);
        Assert.Single(p.scares, image => image.activeSelf);
    }

    [Fact]
    public void theSkyAndTheTimerFollowTheClock()
    {
        play();
        // The exposure must follow sin(t·π/18) + 1, a 36-second wave between 0 and 2, checked to
        // four places against the current clock.
        Assert.Equal(Math.Sin(Time.time * Math.PI / 18) + 1, RenderSettings.skybox.GetFloat("_Exposure"), 4);
        Assert.Equal(Time.time.ToString("0.0"), p.timer.timerText1.text);
        Assert.Equal("0.02", p.timer.timerText2.text);
    }

    [Fact]
    public void jsonIsReadBackAndMalformedJsonThrows()
    {
        JSONNode node = JSON.Parse("{\"page\": [8, \"note\"]}");
        // Numbers come back as their JSON text, and strings come back without their quotes.
        Assert.Equal("8", node["page"][0].Value);
        Assert.Equal("note", node["page"][1].Value);
        // ThrowsAny also accepts exceptions derived from JsonException for the truncated input.
        Assert.ThrowsAny<System.Text.Json.JsonException>(() => JSON.Parse("{\"page\": ["));
    }
}
