using UnityEngine;
using UnityEngine.SceneManagement;

public class ReturnToMainMenu : MonoBehaviour
{
    public void returnToMainMenu()
    {
        // Restores time so the menu is not loaded frozen after a pause.
        Time.timeScale = 1;
        SceneManager.LoadScene("MainMenu");
    }
}
