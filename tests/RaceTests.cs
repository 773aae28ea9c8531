/*
 * Plays races on a track scene through the host and checks start-up, the HUD, laps, results,
 * nitro, camera, pause and the scene changes that leave a race. StartRace reaches level 0's track
 * with three Race taps after a start with optional saved values, and keeps the scene's RaceManager
 * in a static field the tests then read. Time is advanced in exact steps through Engine.Play or
 * the host's wait command, and cars are moved past waypoints with the drive command. In these
 * races seven waypoints in order complete the first lap and thirteen finish the two-lap race.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RaceTests
{
    /// <summary>
    /// Shared by every test and replaced whenever a restart loads a new track, so tests that
    /// restart must look it up again.
    /// </summary>
    static RaceManager race;

    /// <summary>
    /// The three Race taps go to car selection, then level selection, then the track of the default
    /// level 0.
    /// </summary>
    static void StartRace(params string[] saved)
    {
        Play.StartWithSaved(saved);
        Host.Run("tap UI_BottomBar.Button_Race_Clicked");
        Host.Run("tap UI_BottomBar.Button_Race_Clicked");
        Host.Run("tap UI_BottomBar.Button_Race_Clicked");
        race = Object.FindObjectOfType<RaceManager>();
    }

    /// <summary>
    /// Looks up a child of the track's RaceUI object by slash path, the race counterpart of
    /// Play.Canvas.
    /// </summary>
    static Transform Part(string path)
    {
        return GameObject.Find("RaceUI").transform.Find(path);
    }

    static string Shown(string path)
    {
        return Part(path).GetComponent<Text>().text;
    }

    static Vector3 Waypoint(int number)
    {
        return GameObject.Find("Waypoint " + number).transform.position;
    }

    /// <summary>
    /// True when the car's forward vector matches the unit direction to the target within 1e-4.
    /// Example: a car at the origin facing +z with a target at (0, 0, 10) gives a direction of
    /// length 10, scaled to (0, 0, 1), which is zero distance from forward.
    /// </summary>
    static bool Faces(Transform car, Vector3 target)
    {
        Vector3 way = target - car.position;
        return Vector3.Distance(car.forward, way * (1 / Vector3.Distance(way, Vector3.zero))) < 1e-4f;
    }

    [Fact]
    public void SetUpPlacesThePlayerAndTheLevelsOpponentsOnDistinctStarts()
    {
        // Level 46 is unlocked and car 2 owned and selected, so the race uses that level with the
        // player in car 2.
        Play.StartWithSaved("int isLevel46Unlocked 1", "string UR_CarsOwned 0,2,", "int UR_Car 2");
        Host.Run("tap UI_BottomBar.Button_Race_Clicked");
        Host.Run("tap UI_BottomBar.Button_Race_Clicked");
        // Four steps back from level 0 wrap to the last level and then step down to level 46.
        for (int i = 0; i < 4; i++)
        {
            Host.Run("tap UI_LevelSelection.PreviousLevel");
        }
        Host.Run("tap UI_BottomBar.Button_Race_Clicked");
        race = Object.FindObjectOfType<RaceManager>();

        Car[] ai = race.raceCars.Where(c => c.carType == Car.UserType.AI).ToArray();
        // That level races ten opponents, each built from car 8 or car 9.
        Assert.Equal(10, ai.Length);
        Assert.All(ai, c => Assert.Contains(c.id, new[] { 8, 9 }));
        // Ten opponents plus the player make eleven cars, and every start position must differ.
        Assert.Equal(11, race.raceCars.Select(c => c.thisCarObject.transform.position.ToString()).Distinct().Count());
        Assert.All(race.raceCars, c => Assert.True(Faces(c.thisCarObject.transform, Waypoint(0))));
        Assert.Equal(2, race.myCar.id);
        // Car 2's controller gets these top speed, torque, brake and steering values, while the
        // first opponent gets its own steering angle with the steering adjuster on and front-wheel
        // drive.
        Assert.Equal(450, race.myCarController.maxspeed);
        Assert.Equal(9000, race.myCarController.engineTorque);
        Assert.Equal(7200, race.myCarController.brakeTorque);
        Assert.Equal(49, race.myCarController.orgSteerAngle, 3);
        RCC_CarControllerV3 first = ai[0].thisCarObject.GetComponent<RCC_CarControllerV3>();
        Assert.Equal(63, first.orgSteerAngle, 3);
        Assert.Equal(7200, first.brakeTorque);
        Assert.True(first.steerAngleSensitivityAdjuster);
        Assert.Equal(RCC_CarControllerV3.WheelType.FWD, first._wheelTypeChoise);
        // The player car carries a blue marker and every opponent a red one, each a clone placed
        // under the car.
        Assert.NotNull(race.playerCarObject.Find("BlueTarget(Clone)"));
        Assert.All(ai, c => Assert.NotNull(c.thisCarObject.transform.Find("RedTarget(Clone)")));
        Assert.Same(race.playerCarObject, Object.FindObjectOfType<RCC_Camera>().playerCar);
        Assert.Equal(0, Engine.exceptions);
    }

    [Fact]
    public void StartLightsComeOnOneASecondThenTheCarsCanBeDriven()
    {
        StartRace();
        GameObject[] lights = Object.FindObjectOfType<RaceUI>().lights;

        // At 0.6 seconds one light is on and the cars are still held.
        Engine.Play(0.6f);
        Assert.Equal(1, lights.Count(l => l.activeSelf));
        Assert.False(race.myCarController.canControl);
        // By 2.6 seconds all three lights are on and still no car can be driven; by 3.6 the lights
        // are gone and every car, opponents included, has control.
        Engine.Play(2);
        Assert.Equal(3, lights.Count(l => l.activeSelf));
        Assert.True(Part("StartLights").gameObject.activeSelf);
        Assert.All(race.raceCars, c => Assert.False(c.thisCarObject.GetComponent<RCC_CarControllerV3>().canControl));
        Engine.Play(1);
        Assert.False(Part("StartLights").gameObject.activeSelf);
        Assert.All(race.raceCars, c => Assert.True(c.thisCarObject.GetComponent<RCC_CarControllerV3>().canControl));
    }

    [Fact]
    public void HudShowsPositionLapAndTimerWhichStopsAtTheFinish()
    {
        StartRace();
        // Four seconds get past the start lights so cars can move.
        Host.Run("wait 4");
        // Opponent 0 passing three waypoints puts it ahead, leaving the player second of three.
        Host.Run("drive ai0 3");

        Assert.Equal("2/3", Shown("PANEL_INGAME/Text_Position"));
        Assert.Equal("1/2", Shown("PANEL_INGAME/Text_Lap"));
        string early = Shown("PANEL_INGAME/Text_Timer");
        // The timer shows two-digit minutes and seconds.
        Assert.Matches("^[0-9][0-9]:[0-9][0-9]$", early);
        // Seven waypoints complete the player's first lap, putting it first and on lap 2 of 2.
        Host.Run("drive player 7");
        Assert.NotEqual(early, Shown("PANEL_INGAME/Text_Timer"));
        Assert.Equal("1/3", Shown("PANEL_INGAME/Text_Position"));
        Assert.Equal("2/2", Shown("PANEL_INGAME/Text_Lap"));

        // Six more make thirteen and finish the race; the timer must then stay fixed while time
        // keeps running.
        Host.Run("drive player 6");
        string finished = Shown("PANEL_INGAME/Text_Timer");
        Host.Run("wait 3");
        Assert.Equal(finished, Shown("PANEL_INGAME/Text_Timer"));
    }

    [Fact]
    public void TouchGivesGasOrBrakeAndTiltSteers()
    {
        StartRace();

        // A touch at the larger x gives full gas and one at the smaller x full brake; releasing
        // clears both.
        Host.Run("touch 1000 100");
        Assert.Equal(new[] { 1f, 0f }, new[] { race.myCarController.gasInput, race.myCarController.brakeInput });
        Host.Run("touch 100 100");
        Assert.Equal(new[] { 0f, 1f }, new[] { race.myCarController.gasInput, race.myCarController.brakeInput });
        Host.Run("release");
        Assert.Equal(new[] { 0f, 0f }, new[] { race.myCarController.gasInput, race.myCarController.brakeInput });
        // Tilt passes straight into steering, so a tilt of -0.4 steers at -0.4.
        Host.Run("tilt -0.4");
        Assert.Equal(-0.4f, race.myCarController.steerInput);
    }

    [Fact]
    public void LapsCountOnlyWaypointsInOrderAndTheLastLapFinishesTheCar()
    {
        StartRace();
        Host.Run("wait 4");
        RaceCarScript player = race.playerCarObject.GetComponent<RaceCarScript>();
        Host.Run("drive player 1");

        // Entering Waypoint 3 right after the first waypoint is out of order, so it is not
        // recorded and the list still holds one waypoint.
        player.OnTriggerEnter(GameObject.Find("Waypoint 3").GetComponent<Collider>());
        Assert.Single(race.myCar.waypointsInCurrentLap);
        // Five more make six waypoints in the lap, which does not complete it; the seventh does.
        Host.Run("drive player 5");
        Assert.Equal(0, race.myCar.currentLap);
        Host.Run("drive player 1");
        Assert.Equal(1, race.myCar.currentLap);

        // Six more in the second lap make thirteen: the car finishes first, the won panel shows
        // and control is taken away.
        Host.Run("drive player 6");
        Assert.True(Part("PANEL_WON").gameObject.activeSelf);
        Assert.False(Part("PANEL_LOST").gameObject.activeSelf);
        Assert.False(race.myCarController.canControl);
        // Waypoints passed after the finish are not recorded.
        Host.Run("drive player 1");
        Assert.Empty(race.myCar.waypointsInCurrentLap);
    }

    [Fact]
    public void WinningPaysTheRewardAndUnlocksTheNextLevel()
    {
        // Starting with 100 coins, the win on level 0 pays 500 for a total of 600 and unlocks
        // level 1.
        StartRace("int UR_Coins 100");
        Host.Run("wait 4");
        Host.Run("drive player 13");

        Assert.Equal(600, PlayerPrefs.GetInt("UR_Coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("isLevel1Unlocked"));
        // Back in the menu the coin bar shows 600 with no separator since it is under 1000, and
        // level 1 can now be chosen and raced on its own track.
        Host.Run("tap RaceUI.ButtonMainMenu");
        Assert.Equal("600", Play.Shown("PANEL_TOP/Text_Coins"));
        Host.Run("tap UI_BottomBar.Button_Race_Clicked");
        Host.Run("tap UI_BottomBar.Button_Race_Clicked");
        Host.Run("tap UI_LevelSelection.NextLevel");
        Host.Run("tap UI_BottomBar.Button_Race_Clicked");
        Assert.Equal("Track1", Engine.SceneName);
    }

    [Fact]
    public void LosingShowsTheLostPanelAndPaysFifty()
    {
        StartRace();
        Host.Run("wait 4");
        // Opponent 1 finishing first does not end the race for the player; the lost panel appears
        // only once the player also finishes.
        Host.Run("drive ai1 13");
        Assert.False(Part("PANEL_LOST").gameObject.activeSelf);

        Host.Run("drive player 13");

        Assert.True(Part("PANEL_LOST").gameObject.activeSelf);
        // Level 0 is titled with the number 1, a loss pays 50 coins, and the panel repeats the
        // finishing place and the final HUD time.
        Assert.Equal("关卡 1", Shown("PANEL_LOST/Text_LevelTitle"));
        Assert.Equal("50", Shown("PANEL_LOST/Text_Reward"));
        Assert.Equal("2/3", Shown("PANEL_LOST/Text_Position"));
        Assert.Equal(Shown("PANEL_INGAME/Text_Timer"), Shown("PANEL_LOST/Text_Time"));
        Assert.Equal(50, PlayerPrefs.GetInt("UR_Coins"));
        Assert.False(Part("PANEL_LOST/Button_Leaderboard").gameObject.activeSelf);
        // Restarting from the lost panel loads the track again, so a new RaceManager replaces the
        // one held in race.
        Host.Run("tap UI_LosePanel.RestartLevel");
        Assert.NotSame(race, Object.FindObjectOfType<RaceManager>());
    }

    [Fact]
    public void NitroBoostsOnlyWhenChargedAndEndsWhenEmpty()
    {
        StartRace("string UR_CarsOwned 0,2,", "int UR_Car 2");
        // At the very start the nitro has no charge, so this tap is ignored.
        Host.Run("tap RaceUI.NOSOn");
        Assert.False(Object.FindObjectOfType<RaceUI>().isNOSOn);

        // Six seconds charge it enough for a boost that plays the sound, prints a power of 50 for
        // car 2, shows the NOS object, hides the button and sets the car moving.
        Host.Run("wait 6");
        string said = Play.Output(() => Host.Run("tap RaceUI.NOSOn"));

        Assert.Contains("PlayOneShot nos", said);
        Assert.Contains("Adding nitro power of 50", said);
        Assert.True(race.playerCarObject.Find("NOS").gameObject.activeSelf);
        Assert.False(Part("PANEL_INGAME/Button_NOS").gameObject.activeSelf);
        Assert.True(Vector3.Distance(race.playerCarObject.GetComponent<Rigidbody>().velocity, Vector3.zero) > 0);
        // One second later the boost has ended and the button is back.
        Host.Run("wait 1");
        Assert.False(Object.FindObjectOfType<RaceUI>().isNOSOn);
        Assert.False(race.playerCarObject.Find("NOS").gameObject.activeSelf);
        Assert.True(Part("PANEL_INGAME/Button_NOS").gameObject.activeSelf);

        // Even after a long charge, eight seconds drain a boost and switch it off.
        Host.Run("wait 200");
        Host.Run("tap RaceUI.NOSOn");
        Host.Run("wait 8");
        Assert.False(Object.FindObjectOfType<RaceUI>().isNOSOn);
    }

    [Fact]
    public void CameraCyclesThreeViewsAndResetPutsTheCarBackOnItsWaypoint()
    {
        StartRace();
        RCC_Camera view = Object.FindObjectOfType<RCC_Camera>();

        // Each tap moves to the next of three views: close, far, then back to the starting
        // distance and height.
        Host.Run("tap RaceUI.ChangeCamera");
        Assert.Equal(new[] { 1.6f, 0.9f }, new[] { view.TPSDistance, view.TPSHeight });
        Host.Run("tap RaceUI.ChangeCamera");
        Assert.Equal(new[] { 5f, 3f }, new[] { view.TPSDistance, view.TPSHeight });
        Host.Run("tap RaceUI.ChangeCamera");
        Assert.Equal(new[] { 2.6f, 1.09f }, new[] { view.TPSDistance, view.TPSHeight });

        // After two waypoints the reset target is Waypoint 1.
        Host.Run("wait 4");
        Host.Run("drive player 2");
        // Moving the car away shows reset does not depend on where the car is: it goes 3 units
        // above Waypoint 1.
        race.playerCarObject.position = new Vector3(5, 0, 5);
        Host.Run("tap RaceUI.ResetCar");
        Assert.True(Vector3.Distance(Waypoint(1) + new Vector3(0, 3, 0), race.playerCarObject.position) < 1e-3f);
        // Putting the car back on Waypoint 1 removes the 3-unit lift from the check, so Faces
        // compares the heading with the direction from Waypoint 1 to Waypoint 2.
        race.playerCarObject.position = Waypoint(1);
        Assert.True(Faces(race.playerCarObject, Waypoint(2)));
    }

    [Fact]
    public void PauseStopsTimeAndEachWayOutRunsItAgain()
    {
        StartRace();
        Host.Run("wait 4");
        Host.Run("drive player 3");

        // Pausing prints this platform call and sets Time.timeScale to 0, which freezes the timer
        // through two seconds of waiting.
        Assert.Contains("currentActivity.OnPanelCha()", Play.Output(() => Host.Run("tap RaceUI.ShowPausePanel")));
        string paused = Shown("PANEL_INGAME/Text_Timer");
        Host.Run("wait 2");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(paused, Shown("PANEL_INGAME/Text_Timer"));
        // Resume brings the time scale back to 1 and hides the pause panel.
        Host.Run("tap UI_PausePanel.ButtonResume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Part("PANEL_PAUSE").gameObject.activeSelf);

        Host.Run("tap RaceUI.ShowPausePanel");
        // Restart from the pause panel reloads the track at normal speed with no waypoints
        // recorded, so race must be looked up again.
        Host.Run("tap UI_PausePanel.ButtonRestart");
        race = Object.FindObjectOfType<RaceManager>();
        Assert.Equal(1, Time.timeScale);
        Assert.Empty(race.myCar.waypointsInCurrentLap);

        Host.Run("tap RaceUI.ShowPausePanel");
        // Home returns to the menu scene on its main panel with time running again.
        Host.Run("tap UI_PausePanel.ButtonHome");
        Assert.Equal("Menu", Engine.SceneName);
        Assert.Equal(UIManager.PANELNAME.PANEL_MAIN, UIManager.instance.GetCurrentPanel());
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, Engine.exceptions);
    }

    [Fact]
    public void EndPanelButtonsLeaveTheRace()
    {
        StartRace();
        Host.Run("wait 4");
        Host.Run("drive player 13");

        // Restart and Next Level load track 0 and track 1, and Main Menu returns to the menu with
        // time running.
        Host.Run("tap RaceUI.ButtonRestartLevel");
        Assert.Equal("Track0", Engine.SceneName);
        Assert.NotSame(race, Object.FindObjectOfType<RaceManager>());
        Host.Run("tap RaceUI.ButtonNextLevel");
        Assert.Equal("Track1", Engine.SceneName);
        Host.Run("tap RaceUI.ButtonMainMenu");
        Assert.Equal("Menu", Engine.SceneName);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ResetObjectButtonReloadsTheTrack()
    {
        StartRace();

        // Pressing the ResetObject button reloads the current track, leaving exactly one new
        // RaceManager.
        Host.Run("press ResetObject");

        Assert.Equal("Track0", Engine.SceneName);
        Assert.NotSame(race, Object.FindObjectOfType<RaceManager>());
        Assert.Single(Object.FindObjectsOfType<RaceManager>());
    }

    [Fact]
    public void KeyNFiresTheCarsNitroWhenChargedAndItDrains()
    {
        Host.Start();
        // Builds a bare car with only a Rigidbody, CarExtras, an inactive NOS object and an Image
        // used as the charge gauge.
        GameObject car = new GameObject("Car");
        Rigidbody body = car.AddComponent<Rigidbody>();
        CarExtras extras = car.AddComponent<CarExtras>();
        extras.nos = new GameObject("NOS");
        extras.nos.SetActive(false);
        extras.nosSprite = car.AddComponent<Image>();

        // N before any charge leaves NOS off.
        Host.Run("press N");
        Assert.False(extras.nos.activeSelf);
        // Six seconds fill the gauge past 0.05.
        Host.Run("wait 6");
        Assert.True(extras.nosSprite.fillAmount > 0.05f);

        // Once charged, N shows NOS and pushes the body forward along z; 1.5 seconds later NOS is
        // off and the gauge nearly empty.
        Host.Run("press N");
        Assert.True(extras.nos.activeSelf);
        Assert.True(body.velocity.z > 0);
        Host.Run("wait 1.5");
        Assert.False(extras.nos.activeSelf);
        Assert.True(extras.nosSprite.fillAmount < 0.01f);
    }

    [Fact]
    public void AutoScreenshotWritesAPngEveryTimeFactorSeconds()
    {
        string folder = "/Users/teltator/Desktop/UR";
        string made = null;
        // Walks up to the first existing parent, keeping the highest missing directory in made so
        // cleanup removes only what this test created. Example: if only the folder's own parent
        // exists, made ends as the folder itself; if the folder already exists, made stays null
        // and nothing is removed.
        for (string d = folder; !Directory.Exists(d); d = Path.GetDirectoryName(d))
        {
            made = d;
        }
        Directory.CreateDirectory(folder);
        // Files already present are kept out of the comparison and out of the cleanup.
        string[] before = Directory.GetFiles(folder);
        try
        {
            Host.Start();
            // A timeFactor of 3 means no new file at 2.5 seconds and exactly one by 3.5.
            new GameObject("Camera").AddComponent<AutoScreenshot>().timeFactor = 3;
            Host.Run("wait 2.5");
            Assert.Equal(before, Directory.GetFiles(folder));
            Host.Run("wait 1");
            string shot = Directory.GetFiles(folder).Except(before).Single();
            // The new file must begin with the fixed four-byte signature.
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(shot).Take(4));
        }
        finally
        {
            // Only files that appeared during the test are deleted, then any directories it made.
            foreach (string file in Directory.GetFiles(folder).Except(before))
            {
                File.Delete(file);
            }
            if (made != null)
            {
                Directory.Delete(made, true);
            }
        }
    }
}
