/*
 * A coroutine started in Start waits three seconds of scaled time, then loads the MainMenu scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SSScript : MonoBehaviour {

    // Use this for initialization
    void Start () {
        StartCoroutine(SplashScreen());
    }

    IEnumerator SplashScreen()
    {
        yield return new WaitForSeconds(3.0f);
        SceneManager.LoadScene("MainMenu");
    }
}
