using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The Prototype scene's objects, built and wired as its scene file holds them.
/// </summary>
public class Prototype
{
    public PaperCollect papers;
    public SlendermanAI stalker;
    public GameObject tree;
    /// <summary>
    /// The driver and the tests keep the notes and scare images to see which one is active; build
    /// fills both arrays.
    /// </summary>
    public GameObject[] notes = new GameObject[8], scares = new GameObject[7];
    public Pause pause;
    public ReturnToMainMenu returnToMainMenu;
    public SceneChanger sceneChanger;
    public Timer timer;

    /// <summary>
    /// The object is in the scene but inactive, so scripts on it don't run and tag searches skip it
    /// until something activates it.
    /// </summary>
    static GameObject hidden()
    {
        GameObject g = new GameObject();
        g.SetActive(false);
        return g;
    }

    public static Prototype build()
    {
        Prototype p = new Prototype();
        GameObject player = new GameObject();
        PaperCollect papers = p.papers = player.AddComponent<PaperCollect>();
        papers.player = player.transform;
        papers.pages = player.AddComponent<Text>();
        papers.pages2 = player.AddComponent<Text>();
        papers.pages3 = player.AddComponent<Text>();
        papers.paperSound = player.AddComponent<AudioSource>();
        papers.gameCompleteMusic = player.AddComponent<AudioSource>();
        papers.gameCompleteCanvas = hidden();
        for (int i = 0; i < 8; i++)
        {
            p.notes[i] = hidden();
            // GetField with no binding flags finds only a public instance field; notes[0] goes to
            // page1, notes[7] to page8, and a missing field would make GetField return null and
            // SetValue throw.
            typeof(PaperCollect).GetField("page" + (i + 1)).SetValue(papers, p.notes[i]);
        }
        for (int i = 0; i < 10; i++)
        {
            // Ten spawn points; for example, i = 4 sits at (200, 0, 40) and is turned 144°. The
            // tests expect eight pages on eight different points among these.
            Transform point = new GameObject { tag = "Spawner" }.transform;
            point.position = new Vector3(i * 50, 0, i % 3 * 40);
            point.rotation = Quaternion.Euler(0, i * 36, 0);
        }
        // The page is a prefab outside the scene, so tag searches miss it and only its copies
        // count as pages; the 15-unit sound range here is not the range the tests find on those
        // copies for difficulties 1 to 3.
        GameObject page = new GameObject(false) { tag = "Paper" };
        page.AddComponent<Collider>();
        page.AddComponent<AudioSource>().maxDistance = 15;
        new GameObject().AddComponent<RandomSpawner>().objectToSpawn = page;
        p.tree = new GameObject();
        p.tree.AddComponent<Collider>();

        // This stalker object stays hidden; the Slenderman-tagged object that moves is the active
        // one that stalkerCopy finds.
        GameObject stalker = papers.slenderman = hidden();
        stalker.tag = "Slenderman";
        SlendermanAI ai = p.stalker = stalker.AddComponent<SlendermanAI>();
        // papers is not public, so only reflection with NonPublic can reach it.
        typeof(SlendermanAI).GetField("papers", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ai, papers);
        ai.player = player.transform;
        // When the stalker is copied, fields that point at this object or its components are
        // redirected to the copy, so slenderman becomes the copy's transform. The player, the
        // overlay images and the canvas stay shared, which is why the driver reads p.stalker's
        // overlay and canvas for the copy.
        ai.slenderman = stalker.transform;
        GameObject overlay = new GameObject();
        ai.redScreen = overlay.AddComponent<Image>();
        ai.redScreen2 = overlay.AddComponent<Image>();
        ai.redScreen3 = overlay.AddComponent<Image>();
        ai.gameover = overlay.AddComponent<AudioSource>();
        ai.gameOverCanvas = hidden();
        p.sceneChanger = new GameObject().AddComponent<SceneChanger>();

        new GameObject { tag = "IntenseMusic" };
        new GameObject { tag = "MainAudio" };
        for (int i = 0; i < 7; i++) p.scares[i] = hidden();
        new GameObject { tag = "ScaryImages" }.AddComponent<Screamer>().screamerImages = p.scares;
        GameObject hud = new GameObject();
        hud.AddComponent<SkyboxRotate>();
        p.timer = hud.AddComponent<Timer>();
        p.timer.timerText1 = hud.AddComponent<Text>();
        p.timer.timerText2 = hud.AddComponent<Text>();
        p.pause = hud.AddComponent<Pause>();
        p.returnToMainMenu = hud.AddComponent<ReturnToMainMenu>();
        return p;
    }

    /// <summary>
    /// Returns the first active object tagged Slenderman. The built stalker is hidden, so this is
    /// null until some other such object is active.
    /// </summary>
    public GameObject stalkerCopy => GameObject.FindWithTag("Slenderman");

    /// <summary>
    /// Physics: the player touched the thing.
    /// </summary>
    public void touch(GameObject thing)
    {
        // Each script on the player receives the first collider on thing, or null when thing has
        // none.
        papers.gameObject.SendMessage("OnTriggerEnter", thing.GetComponentInChildren<Collider>());
    }
}

/// <summary>
/// The engine's part and the player's: loads each scene, runs its frames and sends the messages
/// of physics, the renderer and the buttons.
/// </summary>
public static class Program
{
    static Prototype p;

    static void Main(string[] args)
    {
        // LoadScene clears every object, so the splash script must be added after it.
        SceneManager.LoadScene("Splash");
        new GameObject().AddComponent<SSScript>();
        while (SceneManager.GetActiveScene().name == "Splash") Engine.frame();
        Console.WriteLine("MainMenu at " + Time.time.ToString("0.00") + " s");
        SceneChanger menu = new GameObject().AddComponent<SceneChanger>();
        menu.slider = menu.gameObject.AddComponent<Slider>();
        // An argument such as 2.5 sets the difficulty and is parsed with the invariant culture, so
        // it reads the same in every locale; without an argument the difficulty is 1.
        menu.setDifficulty(args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 1);
        // Starts an async load whose progress rises 0.3 per frame up to 0.9 and finishes on the
        // frame after that.
        menu.playForest("Prototype");
        // The loop prints the bar each frame until the finishing frame switches scenes; the switch
        // also clears the menu object.
        while (SceneManager.GetActiveScene().name == "MainMenu")
        {
            Console.WriteLine("loading bar " + menu.slider.value.ToString("0.00"));
            Engine.frame();
        }

        // The load cleared every object, so the forest can only be built now.
        GameObject[] pages = build();
        // A tree has a collider but is not a page, so the count printed next should stay 0.
        p.touch(p.tree);
        Console.WriteLine("touched a tree: " + p.papers.pagesNumber + " pages");
        collect(pages[0]);
        closeNote(0);
        while (!p.stalker.gameOverCanvas.activeSelf) look("OnBecameVisible", 25);
        Console.WriteLine("game over canvas shown; Retry");
        // The retry loads Prototype at once and clears the objects, so a second build follows.
        p.sceneChanger.retryForest();

        pages = build();
        for (int i = 0; i < 8; i++)
        {
            collect(pages[i]);
            // The eighth page wins, so there is no note to close and no further frames run in this
            // loop.
            if (i == 7) break;
            closeNote(i);
            // After the third page, the stalker is seen for 30 frames and then unseen for 30.
            if (i == 2)
            {
                look("OnBecameVisible", 30);
                look("OnBecameInvisible", 30);
            }
            if (i == 4)
            {
                while (!p.scares.Any(s => s.activeSelf)) Engine.frame();
                Console.WriteLine("scare image " + Array.FindIndex(p.scares, s => s.activeSelf) + " at " + Time.time.ToString("0.0") + " s");
                while (p.scares.Any(s => s.activeSelf)) Engine.frame();
                Console.WriteLine("hidden at " + Time.time.ToString("0.0") + " s");
            }
            // 25 frames at the fixed 0.02 s step are half a second when the time scale is 1.
            Engine.frame(25);
            Console.WriteLine("stalker " + Vector3.Distance(p.stalkerCopy.transform.position, p.papers.player.position).ToString("0.0") + " units away");
        }
        Console.WriteLine("timer " + p.timer.timerText1.text + " / " + p.timer.timerText2.text + ", sky exposure " + RenderSettings.skybox.GetFloat("_Exposure").ToString("0.00"));
        Console.WriteLine("game complete canvas " + p.papers.gameCompleteCanvas.activeSelf + ", music " + p.papers.gameCompleteMusic.isPlaying);
        p.returnToMainMenu.returnToMainMenu();
        Console.WriteLine(SceneManager.GetActiveScene().name + ", time scale " + Time.timeScale);
    }

    static GameObject[] build()
    {
        p = Prototype.build();
        // This frame runs Start on each new script; the pages are looked for only after it.
        Engine.frame();
        GameObject[] pages = GameObject.FindGameObjectsWithTag("Paper");
        // pages[0] would throw if no page had been spawned.
        Console.WriteLine(SceneManager.GetActiveScene().name + ": " + pages.Length + " pages, sound range " + pages[0].GetComponentInChildren<AudioSource>().maxDistance);
        return pages;
    }

    static void collect(GameObject page)
    {
        // The player is moved onto the page before touching it, as a player walking there would
        // be.
        p.papers.player.position = page.transform.position;
        p.touch(page);
        // FindIndex plus one gives the shown note as 1 to 8, or 0 when none is active.
        Console.WriteLine(p.papers.pages.text + " | " + p.papers.pages2.text + " | " + p.papers.pages3.text + ", note " + (Array.FindIndex(p.notes, n => n.activeSelf) + 1) + ", time scale " + Time.timeScale);
    }

    static void closeNote(int index)
    {
        p.notes[index].SetActive(false);
        // The tests show that after a page has paused the game, onPause resumes time and audio.
        p.pause.onPause();
    }

    static void look(string message, int frames)
    {
        // Throws if no stalker copy is active, since stalkerCopy is then null.
        p.stalkerCopy.SendMessage(message);
        Engine.frame(frames);
        Console.WriteLine(message + ": overlay " + p.stalker.redScreen.color.a.ToString("0.00"));
    }
}
