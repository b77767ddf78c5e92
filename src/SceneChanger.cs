/*
 * Scene-loading buttons. One loads a named scene in the background while driving a progress
 * slider. Two others resume time and audio before loading a fixed scene directly. The last stores
 * the chosen difficulty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChanger : MonoBehaviour
{
    public Slider slider;

    public void playForest(string Name)
    {
        StartCoroutine(loadAsync(Name));
    }

    IEnumerator loadAsync(string name)
    {
        AsyncOperation sync = SceneManager.LoadSceneAsync(name);

        while (!sync.isDone)
        {
            // The loading phase reports at most 0.9, so dividing by 0.9 fills the slider. For
            // example, 0.45 shows half and 0.9 shows full.
            float progress = Mathf.Clamp01(sync.progress / 0.9f);
            slider.value = progress;
            yield return null;
        }
    }

    public void retryForest()
    {

        Time.timeScale = 1;
        AudioListener.pause = false;
        SceneManager.LoadScene("Prototype");
    }

    public void mainMenu()
    {
        Time.timeScale = 1;
        AudioListener.pause = false;
        SceneManager.LoadScene("MainMenu");
    }

    /// <summary>
    /// Stores the difficulty that the menu's control chooses, for the Prototype scene to read.
    /// </summary>
    public void setDifficulty(float difficulty)
    {
        PlayerPrefs.SetFloat("DifficultySetting", difficulty);
    }

}
