/*
 * Pause overlay: enabling it freezes game time, and each button sets timeScale back to 1 before
 * resuming or loading, because timeScale persists across scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UI_PausePanel : MonoBehaviour
{
    private void OnEnable()
    {
        Time.timeScale = 0;
    }

    public void ButtonRestart()
    {
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevel);
    }

    public void ButtonHome()
    {
        Time.timeScale = 1;
        Application.LoadLevel(0);
    }

    public void ButtonResume()
    {

        gameObject.SetActive(false);
        Time.timeScale = 1;
        print("ShowpauseAd");
    }
}
