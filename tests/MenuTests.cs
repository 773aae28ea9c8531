using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
    public static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static string Shown(string path)
    {
        return GameObject.Find("Canvas").transform.Find(path).GetComponent<UnityEngine.UI.Text>().text;
    }

    [Fact]
    public void FirstStartOpensTheMainPanelWithTheDefaultProgress()
    {
        Host.Start();

        Assert.Equal(new[] { 10, 20, 50 }, new[] { GameData.instance.cars.Count, GameData.instance.avatars.Count, GameData.instance.levels.Count });
        Assert.Equal("Hydra", GAME.instance.user.carsOwned.Single().carName);
        Assert.Equal(0, GAME.instance.user.avatarsOwned.Single().id);
        Assert.True(GAME.instance.user.isSoundEnabled);
        Assert.Equal(1, PlayerPrefs.GetInt("isLevel0Unlocked"));
        Assert.Equal(UIManager.PANELNAME.PANEL_MAIN, UIManager.instance.GetCurrentPanel());
        Assert.Equal("0", Shown("PANEL_TOP/Text_Coins"));
        Assert.Equal("Avatars/0", UIManager.instance.GetPanel(UIManager.PANELNAME.PANEL_TOP).GetComponent<UI_TopBar>().imageAvatar.sprite.name);
        GI_Garage garage = UnityEngine.Object.FindObjectOfType<GI_Garage>();
        Assert.Equal("0", garage.currentCarObject.name);
        Assert.Equal(0.25f, garage.currentCarObject.transform.localPosition.y);
        Assert.Equal(0, Engine.exceptions);
    }

    [Fact]
    public void SavedProgressIsReadBackAtTheNextStart()
    {
        string file = Path.GetTempFileName();
        File.WriteAllLines(file, new[] { "string UR_CarsOwned 0,3,", "int UR_Car 3", "int UR_Coins 1234", "int UR_SoundEnabled 0" });
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", file);
        try
        {
            Host.Start();
        }
        finally
        {
            Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", null);
            File.Delete(file);
        }

        Assert.Equal(new[] { 0, 3 }, GAME.instance.user.carsOwned.Select(c => c.id));
        Assert.Equal("Prodigy", UnityEngine.Object.FindObjectOfType<GI_Garage>().myCar.carName);
        Assert.Equal("1,234", Shown("PANEL_TOP/Text_Coins"));
        Assert.True(AudioListener.pause);
    }

    [Fact]
    public void SecondVisitToTheMenuWorksTheSame()
    {
        Host.Start();
        GAME game = GAME.instance;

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

        Assert.Single(UnityEngine.Object.FindObjectsOfType<EventSystem>());
        Assert.True(UnityEngine.Object.FindObjectOfType<StandaloneInputModule>().forceModuleActive);
    }

    [Fact]
    public void ClickSoundPlaysAndAnUnknownSoundLogsAnError()
    {
        Host.Start();

        Assert.Contains("PlayOneShot click", Output(() => Host.Run("tap UIManager.PlayButtonClickSound")));
        Assert.Contains("Error: Sound clip by the name engine not found", Output(() => SFXManager.instance.PlaySound("engine")));
    }
}
