/*
 * Moves a figure toward the player only while no camera sees it, and tints three red overlay
 * images while it is watched. Visibility callbacks set a flag that LateUpdate reads each frame to
 * either face the player and fade the overlays in, or walk forward and fade them out. Full tint or
 * coming within 5 units calls GameOver.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;



public class SlendermanAI : MonoBehaviour {

	[SerializeField] private PaperCollect papers;
    
    Color alpha;

    public Transform player;
    public Transform slenderman;
    float spawnDistance = 20f;
    float timeToReachTarget = 35f;
    float distance;
    float count;

    private bool visible;
    /// <summary>
    /// Set by the first GameOver call so the teardown and event log run once, although LateUpdate
    /// keeps calling it every frame.
    /// </summary>
    private bool gameOverCalled;

    public Image redScreen;
    public Image redScreen2;
    public Image redScreen3;

    public AudioSource gameover;

    public GameObject gameOverCanvas;


    void Start()
    {
         // Places slenderman at this object's x and z, at the 3.8 height the chase step also
         // holds.
         slenderman.transform.position = new Vector3(this.transform.position.x, 3.8f, this.transform.position.z);
    }

    void OnBecameInvisible() 
    {
        visible = false;
        Debug.Log("Slenderman is invisible");
    }

    void OnBecameVisible() 
    {
        visible = true;
        Debug.Log("Slenderman is visible");
    }



    void LateUpdate()
    {
        distance = Vector3.Distance(player.position, slenderman.position);
         
         

        if (visible == true) 
        {
             
            this.transform.LookAt(player);
            this.transform.Translate(Vector3.zero);
             
            // Tint rises only in range and unpaused; at 0.01 per frame from zero, full alpha takes
            // 100 frames.
            if (distance<=25 && Time.timeScale == 1 )
            {
                alpha = redScreen.color;
                alpha = redScreen2.color;
                alpha = redScreen3.color;
                alpha.a = alpha.a + 0.01f;
                if (alpha.a >= 1){
                    alpha.a = 1f;
                }
                redScreen.color = alpha;
                redScreen2.color = alpha;
                redScreen3.color = alpha;
                Debug.Log(alpha.a);

                if (alpha.a >= 1){
                   
                    if (!gameover.isPlaying)
                    {
                        gameover.Play();
                    }
                    GameOver();
                }
                
            }
        }
        else if (Time.timeScale == 1)
        {
            
            // Walks 4 units per second toward where the player was when last seen; the fade clears
            // full tint in 200 frames.
            this.transform.Translate(Vector3.forward * 4 * Time.deltaTime);
            this.transform.position = new Vector3(this.transform.position.x, 3.8f, this.transform.position.z);
            alpha = redScreen.color;
            alpha = redScreen2.color;
            alpha = redScreen3.color;
            alpha.a = alpha.a - 0.005f;
            if (alpha.a <= 0)
            {
                alpha.a = 0f;
            }
            redScreen.color = alpha;
            redScreen2.color = alpha;
            redScreen3.color = alpha;

        }

        // Checked whether or not the figure is seen or the game is paused.
        if (distance <= 5)// if he gets too close
        {
            if (!gameover.isPlaying)
            {
                gameover.Play();
            }
            GameOver();
        }
    }

    public void GameOver()
    {
        if (!gameOverCalled)
        {
            gameOverCalled = true;
            Destroy(GameObject.FindWithTag("IntenseMusic"));
            Destroy(GameObject.FindWithTag("MainAudio"));
            Destroy(GameObject.FindWithTag("ScaryImages"));
            gameOverCanvas.SetActive(true);
            // The stored float difficulty is truncated to an int for the event.
            int diff = (int)PlayerPrefs.GetFloat("DifficultySetting");
            FacebookEvents.LogAchievedLevelEvent(diff, papers.pagesNumber);
            

        }
    }

    

}
