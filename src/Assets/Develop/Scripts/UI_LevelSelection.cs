/*
 * Level selection panel: steps through GameData levels with wraparound and shows each level's
 * thumbnail, reward, difficulty, laps and opponents. For an unlocked level it writes the level
 * settings to PlayerPrefs and shows the race button, which is how UI_BottomBar learns which track
 * scene to load.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_LevelSelection : MonoBehaviour
{
    public GameObject imageLocked;
    public Image imageTrack;
    public Text textTitle;
    public Text textReward;
    public Image imageDifficultyBar;
    public Text textOpponents;
    public Text textTotalLaps;

    public int currentLevel;

    void Start()
    {
        UIManager.instance.GetPanel(UIManager.PANELNAME.PANEL_BOTTOM).GetComponent<UI_BottomBar>().HideButtons();
        ShowLevelDetails();
    }

    void OnEnable()
    {
        // Runs on every reopen as well as at Start, so the bottom bar and details are refreshed
        // each time.
        UIManager.instance.GetPanel(UIManager.PANELNAME.PANEL_BOTTOM).GetComponent<UI_BottomBar>().HideButtons();
        ShowLevelDetails();
    }

    public void NextLevel()
    {
        currentLevel++;
        if(currentLevel >= GameData.instance.levels.Count)
        {
            currentLevel = 0;
        }
        ShowLevelDetails();
    }

    public void PreviousLevel()
    {
        currentLevel--;
        if(currentLevel < 0)
        {
            currentLevel = GameData.instance.levels.Count - 1;
        }
        ShowLevelDetails();
    }

    public void ShowLevelDetails()
    {

        Level selectedLevel = GameData.instance.levels[currentLevel];

        //Check whether the current level is previously unlocked or not
        //if 1, level unlocked, else locked

        imageTrack.sprite = Resources.Load<Sprite>("TrackThumbnails/" + selectedLevel.trackNumber);

        // Unlock flags are per index, e.g. level 2 reads isLevel2Unlocked; a missing key counts as
        // locked.
        if(PlayerPrefs.GetInt("isLevel" + currentLevel.ToString() + "Unlocked", 0) == 1)
        {
            imageLocked.SetActive(false);

            PlayerPrefs.SetInt("UR_Level", currentLevel);

            PlayerPrefs.SetInt("UR_TrackNumber", selectedLevel.trackNumber);
            PlayerPrefs.SetInt("UR_Difficulty", selectedLevel.difficulty);
            PlayerPrefs.SetInt("UR_TotalLaps", selectedLevel.totalLaps);

            UIManager.instance.GetPanel(UIManager.PANELNAME.PANEL_BOTTOM).GetComponent<UI_BottomBar>().ShowRaceButton();
        }
        else
        {
            imageLocked.SetActive(true);
            // Locked levels leave PlayerPrefs as they were and hide the race button.
            UIManager.instance.GetPanel(UIManager.PANELNAME.PANEL_BOTTOM).GetComponent<UI_BottomBar>().HideRaceButton();
        }

        textTitle.text = selectedLevel.title;
        textReward.text = selectedLevel.reward.ToString("N0");
        // Difficulty is on a scale of 20, e.g. 10 fills half the bar.
        imageDifficultyBar.fillAmount = (float)selectedLevel.difficulty / 20;

        textTotalLaps.text = "总圈数: " + selectedLevel.totalLaps.ToString();
        textOpponents.text = "对手: " + selectedLevel.opponentCars.ToString();

    }
}
