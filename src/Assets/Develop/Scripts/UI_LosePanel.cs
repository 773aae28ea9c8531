/*
 * Fills the end-of-race panel from RaceUI and its RaceManager and awards a flat 50 coins.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_LosePanel : MonoBehaviour
{
    public RaceUI raceUI;
    public Image imageTrack;
    public Text textLevelTitle;
    public Text textReward;
    public Text textPosition;
    public Text textTime;

    public GameObject buttonLeaderboard;

    public void OnEnable()
    {
        raceUI = GameObject.Find("RaceUI").GetComponent<RaceUI>();
        // Every time the panel is enabled, it adds and saves another 50 coins.
        UpdateDetails();

        buttonLeaderboard.SetActive(false);
    }

    public void UpdateDetails()
    {
        int levelID = raceUI.raceManager.levelID;


        Level level = GameData.instance.levels[levelID];

        textLevelTitle.text = level.title;
        textReward.text = "50";
        // End position over all cars, counting the player, e.g. 3/6 with five opponents.
        textPosition.text = raceUI.raceManager.myCarEndPosition + "/" + (raceUI.raceManager.totalOpponentCars + 1);
        // Copies the text RaceUI last wrote, in mm:ss form.
        textTime.text = raceUI.textTimer.text;
        imageTrack.sprite = Resources.Load<Sprite>("TrackThumbnails/" + level.trackNumber);

        GAME.instance.user.coins += 50;
        GAME.instance.SaveUser();
    }

    public void Home()
    {
        Application.LoadLevel(0);
    }

    public void RestartLevel()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    public void ShowLeaderboard()
    {
        SocialManager.instance.ShowLeaderboard();
    }
}
