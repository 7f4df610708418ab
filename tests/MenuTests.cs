/*
 * Covers the menu-side scripts: main menu choices and level loading, the settings toggles and
 * Localizer, the vehicle showcase, the interactive tutorial, startup defaults, first-launch
 * routing and the loading screen. Choices are checked through PlayerPrefs. Level changes are
 * checked through Application.loadedLevelName after a Host.Frame, because the loads asserted here
 * show up only on the next frame. Banner requests are observed through the shared
 * StandInBannerClient.Created list.
 */
using System.Collections.Generic;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : EngineTest
{
    /// <summary>
    /// The Animator sits on the menu object itself and serves as the script's animControl.
    /// </summary>
    static MenuManagerScript Menu()
    {
        GameObject menu = TrackScene.Make("menu");
        var script = menu.AddComponent<MenuManagerScript>();
        script.animControl = menu.AddComponent<Animator>();
        return script;
    }

    [Fact]
    public void MainMenuRequestsABannerStoresEachChoiceAndLoadsTheChosenLevel()
    {
        MenuManagerScript menu = Menu();
        // Created can still hold clients from earlier tests, so the count is taken first. Only
        // clients created during the next frame are then examined, and there must be exactly one.
        int banners = StandInBannerClient.Created.Count;
        Host.Frame();
        StandInBannerClient banner = Assert.Single(StandInBannerClient.Created.GetRange(banners, StandInBannerClient.Created.Count - banners));
        // That one banner asks for the ad unit id as given, 200 by 40 at the top, and is loaded
        // once.
        Assert.Equal(("YOUR_AD_UNIT_ID", 200, 40, AdPosition.Top, 1), (banner.AdUnitId, banner.Size.Width, banner.Size.Height, banner.Position, banner.Loads.Count));

        // Choosing a level raises the "setlap" flag to show the lap chooser. Choosing a lap count
        // lowers it and, one frame later, opens VehicleScene.
        menu.SetLevelToLoad("Track2");
        Assert.True(menu.animControl.GetBool("setlap"));
        menu.setLapCount(3);
        Assert.False(menu.animControl.GetBool("setlap"));
        Host.Frame();
        Assert.Equal("VehicleScene", Application.loadedLevelName);
        menu.SetDifficulty("H");
        menu.toggleLanguage(1);
        menu.toggleInput(0);
        menu.SetTutorialNotSeen();
        // tutShown is read with a default of 1, so the 0 returned proves SetTutorialNotSeen stored
        // 0.
        Assert.Equal(("Track2", 3, "H", 1, 0, 0), (PlayerPrefs.GetString("level"), PlayerPrefs.GetInt("lapCount"), PlayerPrefs.GetString("difficulty"),
            PlayerPrefs.GetInt("isBangla"), PlayerPrefs.GetInt("isTouch"), PlayerPrefs.GetInt("tutShown", 1)));
        // LoadDesiredLevel loads the level stored under "level", here Track2.
        menu.LoadDesiredLevel();
        Host.Frame();
        Assert.Equal("Track2", Application.loadedLevelName);
        menu.Exit();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void MenuFallsBackToTrack1AndTheTogglesStoreBothChoices()
    {
        MenuManagerScript menu = Menu();
        Host.Frame();
        // With nothing stored under "level", Track1 is loaded.
        menu.LoadDesiredLevel();
        Host.Frame();
        Assert.Equal("Track1", Application.loadedLevelName);
        menu.toggleLanguage(0);
        menu.toggleInput(1);
        // Reading with a default of 5 proves both values were actually stored: 0 for language and
        // 1 for input.
        Assert.Equal((0, 1), (PlayerPrefs.GetInt("isBangla", 5), PlayerPrefs.GetInt("isTouch", 5)));
    }

    /// <summary>The settings toggles and a Localizer over two texts, started.</summary>
    static (SettingsController settings, Text[] texts, Localizer localizer) Texts()
    {
        GameObject panel = TrackScene.Make("settings");
        var settings = panel.AddComponent<SettingsController>();
        settings.bangla = TrackScene.Make("bangla").AddComponent<Toggle>();
        settings.english = TrackScene.Make("english").AddComponent<Toggle>();
        var texts = new[] { TrackScene.Make("a").AddComponent<Text>(), TrackScene.Make("b").AddComponent<Text>() };
        var localizer = panel.AddComponent<Localizer>();
        (localizer.englishFont, localizer.uiTexts, localizer.english) = (new Font(), new List<Text>(texts), new[] { "Play", "Settings" });
        // The frame runs the new components' startup, which sets the toggles and texts.
        Host.Frame();
        return (settings, texts, localizer);
    }

    [Fact]
    public void SettingsShowEnglishByDefaultAndLocalizerSetsTheEnglishTexts()
    {
        var (settings, texts, localizer) = Texts();
        // With no stored isBangla, the English toggle is on.
        Assert.Equal((true, false), (settings.english.isOn, settings.bangla.isOn));
        Assert.Equal(("Play", "Settings"), (texts[0].text, texts[1].text));
        // Each English text gets the English font at size 80.
        Assert.All(texts, t => Assert.Equal((localizer.englishFont, 80), (t.font, t.fontSize)));
    }

    [Fact]
    public void SettingsShowBanglaWhenStoredAndLocalizerLeavesTheTexts()
    {
        // A stored isBangla of 1 turns the Bangla toggle on, and the Localizer leaves the texts
        // empty.
        PlayerPrefs.SetInt("isBangla", 1);
        var (settings, texts, _) = Texts();
        Assert.Equal((false, true), (settings.english.isOn, settings.bangla.isOn));
        Assert.Equal("", texts[0].text);
    }

    [Fact]
    public void ShowcaseKeepsOneVehicleShownWrapsBothWaysAndStoresItsName()
    {
        var vehicles = new List<GameObject>();
        for (int i = 0; i < 3; i++)
        {
            vehicles.Add(TrackScene.Make("vehicle" + i));
            // All three start inactive so the showcase's own choice decides which one is shown.
            vehicles[i].SetActive(false);
        }
        var showcase = TrackScene.Make("showcase").AddComponent<ShowcaseScript>();
        showcase.vehicles = vehicles;
        GameObject turntable = TrackScene.Make("turntable");
        turntable.AddComponent<Rotate>().rotateSpeed = 90;
        Host.Run(1);
        // A rotateSpeed of 90 over one second gives a yaw of 90 degrees.
        Assert.Equal(90, turntable.transform.rotation.eulerAngles.y, 1);
        Assert.Equal("vehicle0", PlayerPrefs.GetString("vehicle"));
        // Going back from index 0 wraps to index 2. The shown vehicle is stored by name, and only
        // that one is active.
        showcase.prev();
        Assert.Equal(("vehicle2", false, true), (PlayerPrefs.GetString("vehicle"), vehicles[0].activeSelf, vehicles[2].activeSelf));
        // Going forward from index 2 wraps to 0. One more step goes to 1.
        showcase.next();
        Assert.Equal(("vehicle0", true, false), (PlayerPrefs.GetString("vehicle"), vehicles[0].activeSelf, vehicles[2].activeSelf));
        showcase.next();
        Assert.Equal(("vehicle1", false, true), (PlayerPrefs.GetString("vehicle"), vehicles[0].activeSelf, vehicles[1].activeSelf));
    }

    static TutorialScript Tutorial(TrackScene scene)
    {
        var tutorial = TrackScene.Make("tutorial").AddComponent<TutorialScript>();
        tutorial.panel = TrackScene.Make("panel");
        tutorial.touchImage = new Image[4];
        for (int i = 0; i < 4; i++)
        {
            tutorial.touchImage[i] = TrackScene.Make("touch" + i).AddComponent<Image>();
        }
        (tutorial.minTouchTime, tutorial.instruction, tutorial.input, tutorial.player) = (1, scene.instruction, scene.input, scene.player);
        // The frame starts the tutorial, which shows its first prompt.
        Host.Frame();
        return tutorial;
    }

    [Fact]
    public void TutorialPausesOnEachPromptAndAdvancesOnEachHeldInputToTheLoadScreen()
    {
        var scene = new TrackScene();
        TutorialScript tutorial = Tutorial(scene);
        // The intro prompt pauses time at scale 0 and mutes the main camera's AudioListener.
        Assert.Equal(("Tutorial\nTouch to continue", 0f), (scene.instruction.text, Time.timeScale));
        Assert.False(Camera.main.GetComponent<AudioListener>().enabled);
        // Each step is a prompt with the horizontal axis and keys that satisfy it. The inputs are
        // held for 2.5 s, longer than the minTouchTime of 1 set in Tutorial.
        var steps = new (string prompt, float horizontal, KeyCode[] keys)[]
        {
            ("Go Left!", -1, new KeyCode[0]), ("Go right!", 1, new KeyCode[0]), ("BRAKE!", 0, new[] { KeyCode.RightShift }),
            ("BOOST!", 0, new[] { KeyCode.LeftShift }), ("Drift Left!", -1, new[] { KeyCode.RightShift }),
            ("Drift right!", 1, new[] { KeyCode.RightShift }), ("Hold Brake to REVERSE! ", 0, new[] { KeyCode.RightShift }),
        };
        // The first touch dismisses the intro.
        tutorial.touchListner();
        Host.Frame();
        foreach (var (prompt, horizontal, keys) in steps)
        {
            // Every prompt appears with time paused and the panel shown. A touch then resumes play
            // so that the held input can count.
            Assert.Equal((prompt, 0f, true), (scene.instruction.text, Time.timeScale, tutorial.panel.activeSelf));
            tutorial.touchListner();
            Host.SetAxis("Horizontal", horizontal);
            foreach (KeyCode key in keys)
            {
                Host.Press(key);
            }
            Host.Run(2.5f);
            foreach (KeyCode key in keys)
            {
                Host.Release(key);
            }
            Host.SetAxis("Horizontal", 0);
        }
        Assert.Equal("Complete!", scene.instruction.text);
        // After "Complete!", a touch loads LoadScreen on the next frame.
        tutorial.touchListner();
        Host.Frame();
        Assert.Equal("LoadScreen", Application.loadedLevelName);
    }

    [Fact]
    public void TutorialPromptsIgnoreInputAndActionStepsIgnoreTouches()
    {
        var scene = new TrackScene();
        TutorialScript tutorial = Tutorial(scene);
        tutorial.touchListner();
        // While a prompt is up and time is paused, holding left does not complete the step.
        Host.SetAxis("Horizontal", -1);
        Host.Run(1.5f);
        Assert.Equal(("Go Left!", 0f), (scene.instruction.text, Time.timeScale));
        // This touch starts the step. The next touch comes during the action step and must not
        // skip it.
        tutorial.touchListner();
        Host.SetAxis("Horizontal", 0);
        Host.Frame();
        tutorial.touchListner();
        Host.Run(1);
        // The step is still "Go Left!" with time running and the panel hidden.
        Assert.Equal(("Go Left!", 1f, false), (scene.instruction.text, Time.timeScale, tutorial.panel.activeSelf));
    }

    [Fact]
    public void StartupStoresTheDefaultsAndALaterLaunchLoadsTheStoredLevel()
    {
        // A stored tutShown of 1 sends the launch straight to the main menu.
        PlayerPrefs.SetInt("tutShown", 1);
        GameObject start = TrackScene.Make("start");
        start.AddComponent<StartupStuff>();
        start.AddComponent<LoadMenu>();
        Host.Frame();
        // Startup stores the defaults: level MainMenu, difficulty E, 2 laps and vehicle
        // rickshawNew.
        Assert.Equal(("MainMenu", "E", 2, "rickshawNew"), (PlayerPrefs.GetString("level"), PlayerPrefs.GetString("difficulty"), PlayerPrefs.GetInt("lapCount"), PlayerPrefs.GetString("vehicle")));
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void FirstLaunchGoesToTheTutorialOnceThenToTheMainMenu()
    {
        TrackScene.Make("start").AddComponent<LoadMenu>();
        Host.Frame();
        // The first launch, with no tutShown, opens InteractiveTutorial and records it as shown.
        // The second launch then opens MainMenu.
        Assert.Equal(("InteractiveTutorial", 1), (Application.loadedLevelName, PlayerPrefs.GetInt("tutShown")));
        TrackScene.Make("start").AddComponent<LoadMenu>();
        Host.Frame();
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void LoadingScreenShowsWhileALevelLoadsAndOnlyTheFirstCopyStays()
    {
        var screen = TrackScene.Make("loading").AddComponent<LoadingScreen>();
        screen.texture = new Texture2D();
        MenuManagerScript menu = Menu();
        Host.Frame();
        var picture = screen.GetComponent<GUITexture>();
        // The picture stays hidden while no load is under way.
        Assert.False(picture.enabled);
        menu.LoadScene("Track1");
        Host.Frame();
        Assert.Equal("Track1", Application.loadedLevelName);
        // It shows on the frame the level changes and hides on the following frame.
        Assert.True(picture.enabled);
        Host.Frame();
        Assert.False(picture.enabled);

        GameObject second = TrackScene.Make("loading2");
        second.AddComponent<LoadingScreen>();
        Host.Frame();
        // A second LoadingScreen is destroyed within a frame, so it tests false. The first copy
        // still tests true.
        Assert.False(second);
        Assert.True(screen);
    }
}
