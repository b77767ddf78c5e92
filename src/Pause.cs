/*
 * Toggles between running and paused by flipping time scale and global audio pause together.
 */
using UnityEngine;

public class Pause : MonoBehaviour
{
    public void onPause()
    {
        if (Time.timeScale == 1)
        {
            Time.timeScale = 0;
            AudioListener.pause = true;
        }
        else
        {
            Time.timeScale = 1;
            AudioListener.pause = false;
        }

    }
}
