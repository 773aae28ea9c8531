// The host's scenes and prefabs, built in code as the Unity editor would hold them: the menu (0) and Track0..Track7 (1..8).
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds every scene and prefab in code. Register must run once after Engine.Reset, which empties
/// both lists, and before the first scene load.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Handed to SocialManager as its Android store link.
    /// </summary>
    public const string StoreLink = "https://play.google.com/store/apps/details?id=com.fenvolin.ultimatecarracing";
    /// <summary>
    /// Made in Register and reused by each menu build, so the sound manager gets the same clips
    /// every time the menu loads.
    /// </summary>
    static AudioClip[] clips;

    public static void Register()
    {
        clips = new[] { new AudioClip { name = "click" }, new AudioClip { name = "nos" } };
        // Registers twenty avatar sprites under Avatars/0 to Avatars/19. UI_TopBar looks them up
        // with this same key built from the user's avatar id.
        for (int i = 0; i < 20; i++)
        {
            Resources.Register("Avatars/" + i, new Sprite());
        }
        for (int i = 0; i < 8; i++)
        {
            Resources.Register("TrackThumbnails/" + i, new Sprite());
        }
        // Registers car prefabs under Cars/0 to Cars/9, each one built by Car from its id.
        for (int i = 0; i < 10; i++)
        {
            Resources.Register("Cars/" + i, Car(i));
        }
        Resources.Register("Misc/Race", Race());
        Resources.Register("Misc/BlueTarget", new GameObject("BlueTarget"));
        Resources.Register("Misc/RedTarget", new GameObject("RedTarget"));
        // The order of scenes sets their build indexes: Menu is 0 and Track0 to Track7 are 1 to 8,
        // so Track(n) is index n + 1.
        Engine.AddScene("Menu", Menu);
        for (int i = 0; i < 8; i++)
        {
            // A fresh copy per pass is needed because a for loop shares one variable across
            // passes. If the lambda captured i itself, every track lambda would see 8 once the
            // loop ends.
            int track = i;
            Engine.AddScene("Track" + track, () => Track(track));
        }
    }

    /// <summary>
    /// A null parent makes a root object; passing active as false gives an object that stays hidden
    /// until code shows it.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        g.SetActive(active);
        return g;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Make(name, parent.transform).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Picture(string name, GameObject parent, string sprite = null, bool active = true)
    {
        Image image = Make(name, parent.transform, active).AddComponent<Image>();
        // Sprites made here carry only a name, which the host's screen print shows in angle
        // brackets.
        image.sprite = sprite == null ? null : new Sprite { name = sprite };
        return image;
    }

    static Button Press(string name, GameObject parent, bool active = true)
    {
        GameObject g = Make(name, parent.transform, active);
        Button button = g.AddComponent<Button>();
        // The button's image is an Image on the same object, so a sprite set on it is what the
        // button shows.
        button.image = g.AddComponent<Image>();
        return button;
    }

    /// <summary>
    /// Runs on each load of scene 0, so every menu load builds new managers and UI. The managers
    /// are root objects, and the panels are children of Canvas.
    /// </summary>
    static void Menu()
    {
        Make("GameData").AddComponent<GameData>();
        Make("GAME").AddComponent<GAME>();
        GameObject sound = Make("SFXManager");
        sound.AddComponent<AudioSource>();
        sound.AddComponent<SFXManager>().listOfSounds.AddRange(clips);
        Make("InAppManager").AddComponent<InAppManager>();
        SocialManager social = Make("SocialManager").AddComponent<SocialManager>();
        social.gameTitle = "Ultimate Car Racing";
        social.androidStoreLink = StoreLink;
        social.shareMessage = "Race me in Ultimate Car Racing!";
        Make("EventSystemChecker").AddComponent<EventSystemChecker>();

        GI_Garage garage = Make("GI_Garage").AddComponent<GI_Garage>();
        garage.carsParent = Make("Cars", garage.transform);
        garage.unusedCamera = Make("Camera_Unused", garage.transform);
        garage.cameraMoving3D = Make("Camera_Moving3D", garage.transform);
        // Of the garage cameras, only the still camera starts hidden.
        garage.cameraStill3D = Make("Camera_Still3D", garage.transform, false);

        GameObject canvas = Make("Canvas");
        // The main, car, level, avatar and shop panels start hidden; only the top and bottom bars
        // are shown at load.
        GameObject main = Make("PANEL_MAIN", canvas.transform, false);
        main.AddComponent<UI_MainPanel>().GIGarage = garage;

        GameObject cars = Make("PANEL_CARSELECTION", canvas.transform, false);
        UI_CarSelection carSelection = cars.AddComponent<UI_CarSelection>();
        carSelection.GIGarage = garage;
        carSelection.carsParent = garage.carsParent;
        carSelection.textNameOfCar = Label("Text_CarName", cars);
        carSelection.imageTopSpeed = Picture("Image_TopSpeed", cars);
        carSelection.imageNitro = Picture("Image_Nitro", cars);
        carSelection.imageHandling = Picture("Image_Handling", cars);
        carSelection.imageBrakes = Picture("Image_Brakes", cars);
        carSelection.imageLocked = Picture("Image_Locked", cars, "Locked");
        Press("Button_PreviousCar", cars);
        Press("Button_NextCar", cars);
        // Stays hidden until shown and holds the "Not enough coins" label.
        carSelection.noMoneyPanel = Make("Panel_NoMoney", cars.transform, false);
        Label("Text_NoMoney", carSelection.noMoneyPanel, "Not enough coins");

        GameObject levels = Make("PANEL_LEVELSELECTION", canvas.transform, false);
        UI_LevelSelection levelSelection = levels.AddComponent<UI_LevelSelection>();
        levelSelection.textTitle = Label("Text_Title", levels);
        levelSelection.imageTrack = Picture("Image_Track", levels);
        levelSelection.imageLocked = Picture("Image_Locked", levels, "Locked").gameObject;
        levelSelection.textReward = Label("Text_Reward", levels);
        levelSelection.textOpponents = Label("Text_Opponents", levels);
        levelSelection.textTotalLaps = Label("Text_TotalLaps", levels);
        levelSelection.imageDifficultyBar = Picture("Image_Difficulty", levels);
        Press("Button_PreviousLevel", levels);
        Press("Button_NextLevel", levels);

        GameObject avatars = Make("PANEL_AVATARSELECTION", canvas.transform, false);
        UI_AvatarSelection avatarSelection = avatars.AddComponent<UI_AvatarSelection>();
        GameObject grid = Make("Grid", avatars.transform);
        // An inactive avatar item with an Image_Status picture and a Text_Price label under it,
        // handed to UI_AvatarSelection as itemAvatar.
        GameObject item = Picture("Item_Avatar", grid, null, false).gameObject;
        Label("Text_Price", Picture("Image_Status", item).gameObject);
        avatarSelection.itemAvatar = item;
        avatarSelection.imageAvatarLocked = new Sprite { name = "AvatarLocked" };
        avatarSelection.imageAvatarSelected = new Sprite { name = "AvatarSelected" };
        avatarSelection.imageSelected = Picture("Image_Selected", avatars, "AvatarSelected", false).gameObject;
        Press("Button_Close", avatars);

        GameObject shop = Make("PANEL_SHOP", canvas.transform, false);
        shop.AddComponent<UI_Shop>();
        // Label texts of the three coin packs, in the order Button_Pack0 to Button_Pack2.
        string[] packs = { "15,000", "45,000", "95,000" };
        for (int i = 0; i < 3; i++)
        {
            // The label is a child of the button object, so each pack's coin text is printed under
            // the button's path.
            Label("Text_Coins", Press("Button_Pack" + i, shop).gameObject, packs[i]);
        }
        Press("Button_Restore", shop);
        Press("Button_Share", shop);
        Press("Button_Close", shop);

        GameObject bottom = Make("PANEL_BOTTOM", canvas.transform);
        UI_BottomBar bar = bottom.AddComponent<UI_BottomBar>();
        bar.spriteSoundOn = new Sprite { name = "SoundOn" };
        bar.spriteSoundOff = new Sprite { name = "SoundOff" };
        bar.buttonSound = Press("Button_Sound", bottom);
        bar.buttonRate = Press("Button_Rate", bottom);
        bar.buttonLeaderboard = Press("Button_Leaderboard", bottom);
        bar.buttonMoreGames = Press("Button_MoreGames", bottom);
        // The Buy and Back buttons start hidden, and the car price label sits under the buy
        // button.
        bar.buttonBuyCar = Press("Button_BuyCar", bottom, false);
        bar.textCarPrice = Label("Text_CarPrice", bar.buttonBuyCar.gameObject);
        bar.buttonBack = Press("Button_Back", bottom, false);
        bar.buttonRace = Press("Button_Race", bottom);

        GameObject top = Make("PANEL_TOP", canvas.transform);
        UI_TopBar topBar = top.AddComponent<UI_TopBar>();
        topBar.textCoins = Label("Text_Coins", top);
        // The avatar shown in the top bar is the Image of the avatar button itself.
        topBar.imageAvatar = Press("Button_Avatar", top).image;
        Press("Button_Shop", top);

        Make("UIManager").AddComponent<UIManager>();
    }

    /// <summary>
    /// The car object is named by its id, for example "3". Its inactive NOS child must keep that
    /// name, because the host's screen print finds it by name.
    /// </summary>
    static GameObject Car(int id)
    {
        GameObject car = Make(id.ToString());
        car.AddComponent<Rigidbody>();
        RCC_CarControllerV3 controller = car.AddComponent<RCC_CarControllerV3>();
        controller.chassis = Make("Chassis", car.transform);
        controller.chassis.AddComponent<RCC_Chassis>();
        CarExtras extras = car.AddComponent<CarExtras>();
        extras.nos = Make("NOS", car.transform, false);
        // The NOS meter is an Image on the car's root object.
        extras.nosSprite = Picture("NOS_Meter", car);
        return car;
    }

    /// <summary>
    /// Builds the race prefab: the manager, the in-race UI with its panels, and the race camera,
    /// all under one Race root.
    /// </summary>
    static GameObject Race()
    {
        GameObject race = Make("Race");
        Make("RaceManager", race.transform).AddComponent<RaceManager>();

        GameObject ui = Make("RaceUI", race.transform);
        RaceUI raceUI = ui.AddComponent<RaceUI>();
        GameObject ingame = Make("PANEL_INGAME", ui.transform);
        UI_IngamePanel ingamePanel = ingame.AddComponent<UI_IngamePanel>();
        raceUI.ingamePanel = ingame;
        raceUI.textPosition = Label("Text_Position", ingame);
        raceUI.textCurrentLap = Label("Text_Lap", ingame);
        raceUI.textTimer = Label("Text_Timer", ingame);
        raceUI.imageNOS = Picture("Image_NOS", ingame);
        // Starts empty, so the screen print shows it as " fill 0.00".
        raceUI.imageNOS.fillAmount = 0;
        raceUI.buttonNOS = Press("Button_NOS", ingame);
        Press("Button_Pause", ingame);
        Press("Button_Camera", ingame);
        Press("Button_ResetCar", ingame);
        raceUI.startLights = Make("StartLights", ui.transform);
        // Three start lights named Light_1 to Light_3, all hidden at first.
        raceUI.lights = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            raceUI.lights[i] = Picture("Light_" + (i + 1), raceUI.startLights, "Light", false).gameObject;
        }

        raceUI.pausePanel = Make("PANEL_PAUSE", ui.transform, false);
        raceUI.pausePanel.AddComponent<UI_PausePanel>();
        // The in-game panel and RaceUI share the same pause panel and NOS image objects.
        ingamePanel.pausePanel = raceUI.pausePanel;
        ingamePanel.imageNOS = raceUI.imageNOS;
        Press("Button_Resume", raceUI.pausePanel);
        Press("Button_Restart", raceUI.pausePanel);
        Press("Button_Home", raceUI.pausePanel);

        // The won panel holds buttons only and has no component of its own.
        raceUI.wonPanel = Make("PANEL_WON", ui.transform, false);
        Press("Button_NextLevel", raceUI.wonPanel);
        Press("Button_Restart", raceUI.wonPanel);
        Press("Button_MainMenu", raceUI.wonPanel);

        raceUI.lostPanel = Make("PANEL_LOST", ui.transform, false);
        UI_LosePanel lose = raceUI.lostPanel.AddComponent<UI_LosePanel>();
        lose.textLevelTitle = Label("Text_LevelTitle", raceUI.lostPanel);
        lose.imageTrack = Picture("Image_Track", raceUI.lostPanel);
        lose.textReward = Label("Text_Reward", raceUI.lostPanel);
        lose.textPosition = Label("Text_Position", raceUI.lostPanel);
        lose.textTime = Label("Text_Time", raceUI.lostPanel);
        lose.buttonLeaderboard = Press("Button_Leaderboard", raceUI.lostPanel).gameObject;
        Press("Button_Home", raceUI.lostPanel);
        Press("Button_Restart", raceUI.lostPanel);

        GameObject camera = Make("RCCCamera", race.transform);
        camera.AddComponent<RCC_Camera>();
        camera.AddComponent<AutoScreenshot>();
        return race;
    }

    static void Track(int track)
    {
        Make("EventSystemChecker").AddComponent<EventSystemChecker>();
        GameObject starts = Make("StartPositions");
        for (int i = 0; i < 11; i++)
        {
            // Places starts in two columns 4 apart in x and rows 6 apart in z. x is -2 for even i
            // and 2 for odd i; z is -5 for i 0 and 1, -11 for i 2 and 3, down to -35 for i 10.
            Make("StartPosition " + i, starts.transform).transform.localPosition = new Vector3(i % 2 * 4 - 2, 0, -5 - 6 * (i / 2));
        }
        // The name and child order matter: the host's Drive finds this container by name and takes
        // its children in order as the route.
        GameObject container = Make("Waypoints Container");
        // Later tracks get larger circles: 60 for Track0 up to 130 for Track7.
        float radius = 60 + 10 * track;
        for (int i = 0; i < 6; i++)
        {
            GameObject waypoint = Make("Waypoint " + i, container.transform);
            waypoint.tag = "waypoint";
            // Each waypoint gets a Collider so it can be passed as the trigger argument in the
            // host's Drive.
            waypoint.AddComponent<Collider>();
            double angle = i * System.Math.PI / 3;
            // Six points 60 degrees apart on a circle centred at (0, 0, radius), starting at the
            // origin. On Track0, Waypoint 1 is near (52, 0, 30) and Waypoint 3 is at (0, 0, 120).
            waypoint.transform.localPosition = new Vector3(radius * (float)System.Math.Sin(angle), 0, radius - radius * (float)System.Math.Cos(angle));
        }
        Make("ForcedReset").AddComponent<ForcedReset>();
        Make("RaceLoader").AddComponent<RaceLoader>();
    }
}
