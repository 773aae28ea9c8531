/*
 * Bottom bar of the menus: toggles sound, opens the rate and more-games links, and steps the
 * player from the main panel to car selection, then level selection, then the race scene. Other
 * panels call its Show and Hide methods to switch which buttons are visible, and Back restores the
 * main-panel layout.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_BottomBar : MonoBehaviour
{
    public Sprite spriteSoundOn;
    public Sprite spriteSoundOff;

    public Button buttonSound;
    public Button buttonRate;
    public Button buttonLeaderboard;
    public Button buttonMoreGames;
    public Button buttonBuyCar;
    public Button buttonBack;
    public Button buttonRace;

    public Text textCarPrice;

    void Start()
    {
        UpdateButtons();

        // The leaderboard button starts hidden here, and ShowButtons never shows it again.
        buttonLeaderboard.gameObject.SetActive(false);
    }

    public void Button_Rate_Clicked()
    {
        Application.OpenURL(GameData.instance.rateLink);
    }

    public void Button_MoreGames_Clicked()
    {
        Application.OpenURL(GameData.instance.moreGamesLink);
    }

    public void Button_Sound_Clicked()
    {
        // Flips the saved sound flag, then refreshes the icon to match.
        GAME.instance.UpdateSound(!GAME.instance.user.isSoundEnabled);

        UpdateButtons();
    }

    public void Button_Leaderboard_Clicked()
    {
        SocialManager.instance.ShowLeaderboard();
    }

    public void Button_Race_Clicked()
    {
        if (UIManager.instance.GetCurrentPanel() == UIManager.PANELNAME.PANEL_LEVELSELECTION)
        {            
            // The scene name comes from the track saved by UI_LevelSelection, e.g. UR_TrackNumber
            // 3 loads Track3.
            Application.LoadLevel("Track" + PlayerPrefs.GetInt("UR_TrackNumber"));          
        }
        else if (UIManager.instance.GetCurrentPanel() == UIManager.PANELNAME.PANEL_CARSELECTION)
        {
            UIManager.instance.OpenPanel(UIManager.PANELNAME.PANEL_LEVELSELECTION, false);
            Debug.Log("插屏");
            using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = player.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // Calls ChaPing on the current Android activity via JNI after switching
                    // panels.
                    jo.Call("ChaPing");
                }

            }
        }
        else
        {
            UIManager.instance.OpenPanel(UIManager.PANELNAME.PANEL_CARSELECTION, false);
            Debug.Log("插屏2");
            using (AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = player.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("ChaPing");
                }

            }
        }
    }

    public void Button_Back_Clicked()
    {
        // The panel checks below read the panel as it is after the back step has run.
        UIManager.instance.BackButtonClicked();
        
        if(UIManager.instance.GetCurrentPanel() == UIManager.PANELNAME.PANEL_MAIN)
        {
            ShowButtons();

            // The buy button belongs only to car selection, so it is hidden on return to main.
            HideBuyButton();
        }

        if(UIManager.instance.GetCurrentPanel() == UIManager.PANELNAME.PANEL_CARSELECTION)
        {
            ShowRaceButton();
        }
    }

   

    void UpdateButtons()
    {
        // The icon follows the user's saved sound setting.
        if (GAME.instance.user.isSoundEnabled)
        {
            buttonSound.image.sprite = spriteSoundOn;
        }
        else
        {
            buttonSound.image.sprite = spriteSoundOff;
        }
    }

    /// <summary>
    /// Used by car and level selection to swap the main menu buttons for Back.
    /// </summary>
    public void HideButtons()
    {
        buttonMoreGames.gameObject.SetActive(false);
        buttonLeaderboard.gameObject.SetActive(false);
        buttonRate.gameObject.SetActive(false);
        buttonBack.gameObject.SetActive(true);
        buttonSound.gameObject.SetActive(false);
    }

    public void ShowButtons()
    {
        buttonMoreGames.gameObject.SetActive(true);
        buttonRate.gameObject.SetActive(true);
        buttonBack.gameObject.SetActive(false);
        buttonSound.gameObject.SetActive(true);
    }

    public void HideRaceButton()
    {
        buttonRace.gameObject.SetActive(false);
    }

    public void ShowRaceButton()
    {
        buttonRace.gameObject.SetActive(true);
    }

    public void ShowBuyButton(int price)
    {
        buttonBuyCar.gameObject.SetActive(true);
        // Shown with group separators, e.g. 250000 as 250,000 in an en-US culture.
        textCarPrice.text = price.ToString("N0");
    }

    public void HideBuyButton()
    {
        buttonBuyCar.gameObject.SetActive(false);
    }
}
