/*
 * Drives the menu scene through the host and checks what the player would see and what gets saved.
 * Play holds the shared helpers: it captures console output, starts the host with a temporary
 * saved-progress file, and looks up Canvas children by slash path. MenuTests covers first and
 * repeated starts, audio and the event system, while MenuPanelTests taps panel buttons through
 * Host.Run and reads back PlayerPrefs, GAME.instance and the visible Canvas. The tests rely on
 * process-wide state such as Console.Out, an environment variable and the game singletons, which
 * is why parallel runs are disabled for the whole assembly.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    /// <summary>
    /// Runs the action with Console.Out swapped for a StringWriter and returns everything written,
    /// so assertions can search for text the game prints.
    /// </summary>
    public static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        // Console.SetOut is process-wide, so anything else writing during the action also lands in
        // this capture.
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            // Restoring in finally keeps a throwing action from leaving the console redirected for
            // the tests that follow.
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>
    /// Each argument is one saved line in the form the tests use: a type, a key and a value, such
    /// as "int UR_Coins 1234" or "string UR_CarsOwned 0,3,".
    /// </summary>
    public static void StartWithSaved(params string[] saved)
    {
        string file = Path.GetTempFileName();
        File.WriteAllLines(file, saved);
        // The path is published through UNITY_PLAYERPREFS only while Host.Start runs;
        // SavedProgressIsReadBackAtTheNextStart shows the values reach the game.
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", file);
        try
        {
            Host.Start();
        }
        finally
        {
            // Clearing the variable and deleting the file in finally means the next plain
            // Host.Start begins without these values, even if this start threw.
            Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", null);
            File.Delete(file);
        }
    }

    /// <summary>
    /// Transform.Find accepts a slash-separated path, so "PANEL_TOP/Text_Coins" walks from the
    /// Canvas down to the coin label.
    /// </summary>
    public static Transform Canvas(string path)
    {
        return GameObject.Find("Canvas").transform.Find(path);
    }

    public static string Shown(string path)
    {
        return Canvas(path).GetComponent<UnityEngine.UI.Text>().text;
    }

    /// <summary>
    /// activeInHierarchy is false when any parent is inactive, so a button on a hidden panel counts
    /// as not visible.
    /// </summary>
    public static bool Visible(string path)
    {
        return Canvas(path).gameObject.activeInHierarchy;
    }
}

public class MenuTests
{
    [Fact]
    public void FirstStartOpensTheMainPanelWithTheDefaultProgress()
    {
        Host.Start();

        // The catalogue holds 10 cars, 20 avatars and 50 levels; the car and level browsing tests
        // depend on these counts when they wrap around.
        Assert.Equal(new[] { 10, 20, 50 }, new[] { GameData.instance.cars.Count, GameData.instance.avatars.Count, GameData.instance.levels.Count });
        Assert.Equal("Hydra", GAME.instance.user.carsOwned.Single().carName);
        Assert.Equal(0, GAME.instance.user.avatarsOwned.Single().id);
        Assert.True(GAME.instance.user.isSoundEnabled);
        Assert.Equal(1, PlayerPrefs.GetInt("isLevel0Unlocked"));
        Assert.Equal(UIManager.PANELNAME.PANEL_MAIN, UIManager.instance.GetCurrentPanel());
        Assert.Equal("0", Play.Shown("PANEL_TOP/Text_Coins"));
        Assert.Equal("Avatars/0", UIManager.instance.GetPanel(UIManager.PANELNAME.PANEL_TOP).GetComponent<UI_TopBar>().imageAvatar.sprite.name);
        GI_Garage garage = UnityEngine.Object.FindObjectOfType<GI_Garage>();
        Assert.Equal("0", garage.currentCarObject.name);
        Assert.Equal(0.25f, garage.currentCarObject.transform.localPosition.y);
        // A nonzero count would mean an exception surfaced while the scene started, even with
        // every visible check passing.
        Assert.Equal(0, Engine.exceptions);
    }

    [Fact]
    public void SavedProgressIsReadBackAtTheNextStart()
    {
        // Owned cars are saved as a comma list with a trailing comma; car 3 is both owned and
        // current, and sound saved as 0 must come back as a paused AudioListener.
        Play.StartWithSaved("string UR_CarsOwned 0,3,", "int UR_Car 3", "int UR_Coins 1234", "int UR_SoundEnabled 0");

        Assert.Equal(new[] { 0, 3 }, GAME.instance.user.carsOwned.Select(c => c.id));
        Assert.Equal("Prodigy", UnityEngine.Object.FindObjectOfType<GI_Garage>().myCar.carName);
        // Coin counts of 1000 and above get a thousands separator, so 1234 shows as "1,234".
        Assert.Equal("1,234", Play.Shown("PANEL_TOP/Text_Coins"));
        Assert.True(AudioListener.pause);
    }

    [Fact]
    public void SecondVisitToTheMenuWorksTheSame()
    {
        Host.Start();
        GAME game = GAME.instance;

        // Reloads the menu scene as a return from a race does; GAME must come through as the same
        // single instance, not a second copy.
        Application.LoadLevel(0);
        Engine.Play(Host.Settle);

        Assert.Same(game, GAME.instance);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<GAME>());
        Assert.Equal(UIManager.PANELNAME.PANEL_MAIN, UIManager.instance.GetCurrentPanel());
        Assert.Equal("0", UnityEngine.Object.FindObjectOfType<GI_Garage>().currentCarObject.name);
        Assert.Equal(0, Engine.exceptions);
    }

    [Fact]
    public void EventSystemCheckerAddsAForcedEventSystemToEachVisit()
    {
        Host.Start();
        Application.LoadLevel(0);
        Engine.Play(Host.Settle);

        // After a second visit there is still one EventSystem, and its input module is forced
        // active.
        Assert.Single(UnityEngine.Object.FindObjectsOfType<EventSystem>());
        Assert.True(UnityEngine.Object.FindObjectOfType<StandaloneInputModule>().forceModuleActive);
    }

    [Fact]
    public void ClickSoundPlaysAndAnUnknownSoundLogsAnError()
    {
        Host.Start();

        Assert.Contains("PlayOneShot click", Play.Output(() => Host.Run("tap UIManager.PlayButtonClickSound")));
        // An unknown clip name does not throw; it only logs an error naming the clip.
        Assert.Contains("Error: Sound clip by the name engine not found", Play.Output(() => SFXManager.instance.PlaySound("engine")));
    }
}

public class MenuPanelTests
{
    [Fact]
    public void SoundButtonTogglesAndSavesTheSound()
    {
        Host.Start();

        Host.Run("tap UI_BottomBar.Button_Sound_Clicked");

        // The default of 1 makes this pass only if the tap really wrote 0, since a missing key
        // would read as 1.
        Assert.Equal(0, PlayerPrefs.GetInt("UR_SoundEnabled", 1));
        Assert.True(AudioListener.pause);
        Assert.Equal("SoundOff", Play.Canvas("PANEL_BOTTOM/Button_Sound").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Host.Run("tap UI_BottomBar.Button_Sound_Clicked");
        Assert.False(AudioListener.pause);
        // Here the default is 0 for the same reason, so reading 1 proves the second tap saved the
        // sound as on.
        Assert.Equal(1, PlayerPrefs.GetInt("UR_SoundEnabled", 0));
    }

    [Fact]
    public void RateAndMoreGamesOpenTheirLinks()
    {
        Host.Start();
        // Overriding the more-games link gives a known value to search for, while the rate link is
        // compared with whatever GameData holds.
        GameData.instance.moreGamesLink = "https://example.org/more";

        Assert.Contains("OpenURL " + GameData.instance.rateLink, Play.Output(() => Host.Run("tap UI_BottomBar.Button_Rate_Clicked")));
        Assert.Contains("OpenURL https://example.org/more", Play.Output(() => Host.Run("tap UI_BottomBar.Button_MoreGames_Clicked")));
    }

    [Fact]
    public void BrowsingCarsWrapsShowsLocksAndKeepsTheOwnedCar()
    {
        Play.StartWithSaved("int UR_Car 1", "string UR_CarsOwned 0,1,");
        Host.Run("tap UI_BottomBar.Button_Race_Clicked");

        // The first step goes from car 1 to car 0, which is owned and so becomes current; the
        // second wraps from the first car to the last of the ten, which is locked.
        Host.Run("tap UI_CarSelection.PreviousCar");
        Host.Run("tap UI_CarSelection.PreviousCar");
        Assert.Equal("SUPREMACY", Play.Shown("PANEL_CARSELECTION/Text_CarName"));
        Assert.Equal(0.9f, Play.Canvas("PANEL_CARSELECTION/Image_TopSpeed").GetComponent<UnityEngine.UI.Image>().fillAmount);
        Assert.True(Play.Visible("PANEL_CARSELECTION/Image_Locked"));
        Assert.Equal("1,500,000", Play.Shown("PANEL_BOTTOM/Button_BuyCar/Text_CarPrice"));
        // Browsing onto a locked car leaves the current car at the last owned one shown, here 0.
        Assert.Equal(0, GAME.instance.user.currentCarId);

        // Going forward from the last car wraps back to the first, HYDRA, which is owned, so the
        // lock and buy button hide and car 0 is saved.
        Host.Run("tap UI_CarSelection.NextCar");
        Assert.Equal("HYDRA", Play.Shown("PANEL_CARSELECTION/Text_CarName"));
        Assert.False(Play.Visible("PANEL_CARSELECTION/Image_Locked"));
        Assert.False(Play.Visible("PANEL_BOTTOM/Button_BuyCar"));
        Assert.Equal(0, PlayerPrefs.GetInt("UR_Car", -1));
    }

    [Fact]
    public void BuyingACarTakesTheCoinsOnlyWhenThereAreEnough()
    {
        // 6000 coins buy car 1 and leave 1000, so its price is 5000 in this data; car 2 then costs
        // more than what is left.
        Play.StartWithSaved("int UR_Coins 6000");
        Host.Run("tap UI_BottomBar.Button_Race_Clicked");
        Host.Run("tap UI_CarSelection.NextCar");

        Host.Run("tap UI_CarSelection.Button_Buy_Clicked");

        Assert.Equal(1000, GAME.instance.user.coins);
        Assert.Equal(1000, PlayerPrefs.GetInt("UR_Coins"));
        Assert.Equal("0,1,", PlayerPrefs.GetString("UR_CarsOwned"));
        Assert.Equal(1, PlayerPrefs.GetInt("UR_Car"));
        Assert.Equal("1,000", Play.Shown("PANEL_TOP/Text_Coins"));
        Assert.False(Play.Visible("PANEL_CARSELECTION/Image_Locked"));

        // With 1000 coins the next car cannot be bought: the no-money panel appears and coins,
        // owned cars and the current car stay as they were.
        Host.Run("tap UI_CarSelection.NextCar");
        Host.Run("tap UI_CarSelection.Button_Buy_Clicked");

        Assert.True(Play.Visible("PANEL_CARSELECTION/Panel_NoMoney"));
        Assert.Equal(1000, PlayerPrefs.GetInt("UR_Coins"));
        Assert.Equal(2, GAME.instance.user.carsOwned.Count);
        Assert.Equal(1, GAME.instance.user.currentCarId);
    }

    [Fact]
    public void AvatarsAreSelectedBoughtOrRefused()
    {
        Play.StartWithSaved("int UR_Coins 6000");
        Host.Run("tap UIManager.OpenPanel PANEL_AVATARSELECTION");

        // Avatar 3 costs 5000 of the 6000 coins, joins the saved owned list after the default
        // avatar 0, becomes current and moves the selection marker under the avatar button named
        // 3.
        Host.Run("tap UI_AvatarSelection.SelectAvatar 3");
        Assert.Equal(1000, PlayerPrefs.GetInt("UR_Coins"));
        Assert.Equal("0,3,", PlayerPrefs.GetString("UR_AvatarsOwned"));
        Assert.Equal(3, PlayerPrefs.GetInt("UR_Avatar"));
        Assert.Equal("Avatars/3", Play.Canvas("PANEL_TOP/Button_Avatar").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.Equal("3", GameObject.Find("Image_Selected").transform.parent.name);

        // With 1000 coins left avatar 4 is refused, so coins and the current avatar are unchanged.
        Host.Run("tap UI_AvatarSelection.SelectAvatar 4");
        Assert.Equal(1000, GAME.instance.user.coins);
        Assert.Equal(3, GAME.instance.user.currentAvatarId);

        // Avatar 0 is already owned, so choosing it costs nothing and only moves the saved choice
        // and the marker.
        Host.Run("tap UI_AvatarSelection.SelectAvatar 0");
        Assert.Equal(0, PlayerPrefs.GetInt("UR_Avatar"));
        Assert.Equal("0", GameObject.Find("Image_Selected").transform.parent.name);
    }

    [Fact]
    public void BrowsingLevelsWrapsAndSavesOnlyUnlockedLevels()
    {
        Host.Start();
        // The first Race tap opens car selection and the second opens level selection.
        Host.Run("tap UI_BottomBar.Button_Race_Clicked");
        Host.Run("tap UI_BottomBar.Button_Race_Clicked");

        // Going back from level 0 wraps to the fiftieth level, which is locked, so Race hides and
        // the saved level stays 0.
        Host.Run("tap UI_LevelSelection.PreviousLevel");
        Assert.Equal("关卡 50", Play.Shown("PANEL_LEVELSELECTION/Text_Title"));
        Assert.True(Play.Visible("PANEL_LEVELSELECTION/Image_Locked"));
        Assert.False(Play.Visible("PANEL_BOTTOM/Button_Race"));
        Assert.Equal(0, PlayerPrefs.GetInt("UR_Level", -1));

        // Level 1 is unlocked straight through PlayerPrefs, so the selection must read the unlock
        // key when it shows the level.
        PlayerPrefs.SetInt("isLevel1Unlocked", 1);
        // Two steps forward go from the last level back to level 0 and then on to level 1.
        Host.Run("tap UI_LevelSelection.NextLevel");
        Host.Run("tap UI_LevelSelection.NextLevel");
        Assert.Equal("1,000", Play.Shown("PANEL_LEVELSELECTION/Text_Reward"));
        Assert.Equal("对手: 2", Play.Shown("PANEL_LEVELSELECTION/Text_Opponents"));
        Assert.Equal("总圈数: 2", Play.Shown("PANEL_LEVELSELECTION/Text_TotalLaps"));
        Assert.Equal("TrackThumbnails/1", Play.Canvas("PANEL_LEVELSELECTION/Image_Track").GetComponent<UnityEngine.UI.Image>().sprite.name);
        Assert.True(Play.Visible("PANEL_BOTTOM/Button_Race"));
        // Showing the now unlocked level 1 saves its level, track, difficulty and lap values as 1,
        // 1, 2 and 2.
        Assert.Equal(new[] { 1, 1, 2, 2 }, new[] { "UR_Level", "UR_TrackNumber", "UR_Difficulty", "UR_TotalLaps" }.Select(k => PlayerPrefs.GetInt(k)));
    }

    [Fact]
    public void RaceButtonGoesThroughCarsAndLevelsToTheTrack()
    {
        Host.Start();

        string ads = Play.Output(() =>
        {
            Host.Run("tap UI_BottomBar.Button_Race_Clicked");
            Host.Run("tap UI_BottomBar.Button_Race_Clicked");
        });
        // Splitting on the call text gives one more piece than there are occurrences, so
        // subtracting one counts them: each of the two panel changes prints it once.
        Assert.Equal(2, ads.Split("currentActivity.ChaPing()").Length - 1);
        Assert.Equal(UIManager.PANELNAME.PANEL_LEVELSELECTION, UIManager.instance.GetCurrentPanel());

        // The third tap leaves the menu for the scene of level 0.
        Host.Run("tap UI_BottomBar.Button_Race_Clicked");
        Assert.Equal("Track0", Engine.SceneName);
    }

    [Fact]
    public void BackReturnsToThePanelBeforeAndRestoresItsButtons()
    {
        Host.Start();
        Host.Run("tap UI_BottomBar.Button_Race_Clicked");
        Host.Run("tap UI_CarSelection.NextCar");
        Host.Run("tap UI_BottomBar.Button_Race_Clicked");
        Host.Run("tap UI_LevelSelection.NextLevel");

        // Back steps one panel at a time, so from level selection it returns to car selection with
        // its Race button shown again.
        Host.Run("tap UI_BottomBar.Button_Back_Clicked");
        Assert.Equal(UIManager.PANELNAME.PANEL_CARSELECTION, UIManager.instance.GetCurrentPanel());
        Assert.True(Play.Visible("PANEL_BOTTOM/Button_Race"));

        // A second Back lands on the main panel, with sound, rate and more-games buttons shown and
        // buy and back hidden.
        Host.Run("tap UI_BottomBar.Button_Back_Clicked");
        Assert.True(Play.Visible("PANEL_MAIN"));
        Assert.False(Play.Visible("PANEL_CARSELECTION"));
        Assert.True(Play.Visible("PANEL_BOTTOM/Button_Sound") && Play.Visible("PANEL_BOTTOM/Button_Rate") && Play.Visible("PANEL_BOTTOM/Button_MoreGames"));
        Assert.False(Play.Visible("PANEL_BOTTOM/Button_BuyCar") || Play.Visible("PANEL_BOTTOM/Button_Back"));

        // The shop opens on top of the main panel, so both stay visible.
        Host.Run("tap UIManager.OpenPanel PANEL_SHOP");
        Assert.True(Play.Visible("PANEL_SHOP") && Play.Visible("PANEL_MAIN"));
    }
}
