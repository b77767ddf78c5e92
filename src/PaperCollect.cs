/*
 * Counts collected pages when this object's trigger touches a Paper-tagged object. Each pickup
 * updates three counter labels, removes the page and replaces a single chaser copy near the
 * player. Each count from 1 to 8 opens its own page screen and freezes time and audio. The eighth
 * also starts completion music and calls GameComplete, which runs once and removes tagged audio
 * and image objects.
 */
using UnityEngine;
using UnityEngine.UI;


public class PaperCollect : MonoBehaviour
{
    /// <summary>
    /// Guards GameComplete so its teardown and logging run at most once.
    /// </summary>
    private bool gameOverCalled = false;
    public Transform player;
    public Transform slendermanPosition;
    public Text pages;
    public Text pages2;
    public Text pages3;
    public int pagesNumber;
    public GameObject slenderman;
    public GameObject page1;
    public GameObject page2;
    public GameObject page3;
    public GameObject page4;
    public GameObject page5;
    public GameObject page6;
    public GameObject page7;
    public GameObject page8;
    public GameObject gameCompleteCanvas;
    private GameObject spawnedSlenderman;
    public AudioSource paperSound;
    public AudioSource gameCompleteMusic;
    /// <summary>
    /// World-space x offset for the new chaser copy; it ignores which way the player is facing.
    /// </summary>
    private float spawnDistance = 20.0f;


    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Paper")
        {
            // Position and rotation are read before anything changes, so the new copy is placed
            // relative to where the player stood at pickup.
            Vector3 position = player.transform.position;
            Quaternion rotation = player.transform.rotation;

            paperSound.Play();

            pagesNumber++;
            pages.text = "Pages " + pagesNumber.ToString() + "/8";
            pages2.text = pagesNumber.ToString() + "/8";
            pages3.text = pagesNumber.ToString() + "/8";
            Destroy(other.gameObject);
            // The template is switched on only while cloning so the copy starts active, and it is
            // switched off again after the copy is made.
            slenderman.SetActive(true);


            // For a player at (5, 0, 3) this gives (25, 0, 3).
            Vector3 spawnPosition = new Vector3(position.x + spawnDistance, position.y, position.z);

            if (spawnedSlenderman == null)
            {
                spawnedSlenderman = Instantiate(slenderman, spawnPosition, rotation);

            }
            else
            {
                // Keeps one chaser at a time: the previous copy is removed before the new one is
                // made.
                Destroy(spawnedSlenderman);
                spawnedSlenderman = Instantiate(slenderman, spawnPosition, rotation);

            }

            slenderman.SetActive(false);

            // Each branch shows the screen for that count; time and audio stay stopped until
            // something else resumes them, such as the pause toggle or the scene buttons.
            if (pagesNumber == 1)
            {
                page1.SetActive(true);
                Time.timeScale = 0;
                AudioListener.pause = true;

            }

            if (pagesNumber == 2)
            {
                page2.SetActive(true);
                Time.timeScale = 0;
                AudioListener.pause = true;
            }

            if (pagesNumber == 3)
            {
                page3.SetActive(true);
                Time.timeScale = 0;
                AudioListener.pause = true;
            }

            if (pagesNumber == 4)
            {
                page4.SetActive(true);
                Time.timeScale = 0;
                AudioListener.pause = true;
            }

            if (pagesNumber == 5)
            {
                page5.SetActive(true);
                Time.timeScale = 0;
                AudioListener.pause = true;
            }

            if (pagesNumber == 6)
            {
                page6.SetActive(true);
                Time.timeScale = 0;
                AudioListener.pause = true;
            }

            if (pagesNumber == 7)
            {

                page7.SetActive(true);
                Time.timeScale = 0;
                AudioListener.pause = true;
            }

            if (pagesNumber == 8)
            {
                page8.SetActive(true);
                Time.timeScale = 0;
                AudioListener.pause = true;
                slenderman.SetActive(false);

                // Checking isPlaying keeps a second call from restarting the track from the
                // beginning.
                if (gameCompleteMusic.isPlaying == false)
                {
                    gameCompleteMusic.Play();
                }

                GameComplete();
                
               

            }

        }

    }

    public void GameComplete()
    {
        if (gameOverCalled == false)
        {
            gameOverCalled = true;
            Destroy(GameObject.FindWithTag("IntenseMusic"));
            Destroy(GameObject.FindWithTag("MainAudio"));
            Destroy(GameObject.FindWithTag("ScaryImages"));

            gameCompleteCanvas.SetActive(true);

            // Difficulty is stored as a float, so it is truncated to an int before being logged
            // with the page count.
            int difficulty = (int)PlayerPrefs.GetFloat("DifficultySetting");
            FacebookEvents.LogAchievedLevelEvent(difficulty, pagesNumber);
        }
    }
}
