/*
 * Tests drive the Menu scene the way taps would: each one starts it through Play.Start, some with
 * saved preference pairs, calls UIFunctions handlers directly, and checks which objects show, what
 * PlayerPrefs hold and what the console output records. Scene loads take effect only at the end of
 * a frame, so after a handler that changes scene the tests run Engine.Frame or Scenes.Wait before
 * looking at the new scene. A toggle's isOn is set before its handler runs. Race scenes are
 * checked after loading, to see that the menu's choices carry across.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Looked up on every use, so after a reload it returns the new scene's UIFunctions, not the
    /// old one.
    /// </summary>
    static UIFunctions Menu => Play.Get<UIFunctions>("UIFunctions");

    [Fact]
    public void FirstStartShowsNoProgressAndPlaysMenuMusic()
    {
        Play.Start("Menu");
        Assert.Equal("$0", Play.Text("PlayerMoneyTxt"));
        // The locks sit under the hidden CareerPanel and SeriesPanel, so activeSelf is checked:
        // race 1 is open, race 2 locked and series 2 locked.
        Assert.False(Scenes.Find("raceLock1").activeSelf);
        Assert.True(Scenes.Find("raceLock2").activeSelf);
        Assert.False(Play.Get<Button>("seriesLock2").interactable);
        // With nothing saved, the upgrade panel shows tires at level 0, priced 800.
        Assert.Equal("800", Play.Text("CarPartPrice"));
        Assert.True(Play.Get<Toggle>("musicToggle").isOn);
        AudioSource music = Play.Get<AudioSource>("MusicManagerObj");
        Assert.True(music.isPlaying);
        Assert.StartsWith("MenuMusic", music.clip.name);
        Assert.Equal("MenuCamStart", Play.Get<Animation>("CameraObj").clip.name);
        Assert.Contains("Analytics: screen Main Menu", Play.Output.ToString());
        Assert.True(AdmobAd.Instance().BannerShown);
    }

    [Fact]
    public void MenuOpensWithSavedProgress()
    {
        // With series 2 and race 4 saved, series 2 opens but not 3, races up to 4 unlock while 5
        // stays locked, and tires at 3 of 3 make the tire panel read Full.
        Play.Start("Menu", (UIFunctions.musicPrefKey, 0), (UIFunctions.soundPrefKey, 0), (UIFunctions.currentSeriesKey, 2),
            (UIFunctions.currentRaceKey, 4), (UIFunctions.tireLevelKey, 3), (UIFunctions.engineLevelKey, 2),
            (UIFunctions.playerMoneyKey, 5000), (UIFunctions.selectedCarKey, 2), ("Car2", 1));
        Assert.False(Play.Get<Toggle>("musicToggle").isOn);
        Assert.False(Play.Get<Toggle>("soundToggle").isOn);
        Assert.False(Play.Active("MusicManagerObj"));
        Assert.False(Play.Active("SoundManagerObj"));
        Assert.True(Play.Get<Button>("seriesLock2").interactable);
        Assert.False(Play.Get<Button>("seriesLock3").interactable);
        Assert.False(Scenes.Find("raceLock4").activeSelf);
        Assert.True(Scenes.Find("raceLock5").activeSelf);
        Assert.Equal(3, Play.Get<Slider>("tireSlider").value);
        Assert.Equal(2, Play.Get<Slider>("engineSlider").value);
        Assert.Equal("Level 3/3", Play.Text("CarPartLevelTxt"));
        Assert.Equal("Full", Play.Text("CarPartPrice"));
        Assert.Equal("$5000", Play.Text("PlayerMoneyTxt"));
        // Car2 is both owned and selected, so its model replaces Car0.
        Assert.True(Play.Active("Car2"));
        Assert.False(Play.Active("Car0"));
    }

    [Fact]
    public void MusicAndSoundSwitchesAreSavedAndObeyedInTheRace()
    {
        Play.Start("Menu");
        Play.Get<Toggle>("musicToggle").isOn = false;
        Menu.MusicToggle();
        Play.Get<Toggle>("soundToggle").isOn = false;
        Menu.SoundToggle();
        Assert.False(Play.Get<AudioSource>("MusicManagerObj").isPlaying);
        Assert.False(Play.Active("SoundManagerObj"));
        Assert.Equal(0, PlayerPrefs.GetInt(UIFunctions.musicPrefKey, 1));
        Assert.Equal(0, PlayerPrefs.GetInt(UIFunctions.soundPrefKey, 1));

        // Two frames run: the first ends with the load of race 1, and the second runs the race
        // scene once with the saved switches.
        Menu.NewGame();
        Engine.Frame();
        Engine.Frame();
        Assert.False(Play.Active("carEngine"));
        Assert.False(Play.Active("gearSound"));
        Assert.Null(GameObject.FindGameObjectWithTag("Sound"));
        Assert.Null(GameObject.FindGameObjectWithTag("Music"));

        // Back to build index 0, the Menu, where turning music on again must survive the reload.
        Application.LoadLevel(0);
        Engine.Frame();
        Engine.Frame();
        Play.Get<Toggle>("musicToggle").isOn = true;
        Menu.MusicToggle();
        Engine.Frame();
        Assert.True(Play.Get<AudioSource>("MusicManagerObj").isPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt(UIFunctions.musicPrefKey, 0));
    }

    [Fact]
    public void BackStepsOneLevelThroughThePanels()
    {
        Play.Start("Menu");
        Animation camera = Play.Get<Animation>("CameraObj");
        // Each panel has its own camera clip, and BackBtn goes one level up: car select or series
        // back to career, and career back to the main menu.
        Menu.CareerBtn(Scenes.Find("CareerPanel"));
        Assert.True(Play.Active("CareerPanel"));
        Assert.Equal("CareerCamAnim", camera.clip.name);

        Menu.SelectCarMenuBtn(Scenes.Find("CarSelectPanel"));
        Assert.True(Play.Active("CarSelectPanel"));
        Assert.False(Play.Active("CareerPanel"));
        Assert.False(Play.Active("TitlePanel"));
        Assert.Equal("CarSelectCamAnim", camera.clip.name);
        Menu.BackBtn();
        Assert.False(Play.Active("CarSelectPanel"));
        Assert.True(Play.Active("CareerPanel"));
        Assert.True(Play.Active("TitlePanel"));
        Assert.Equal("CareerCamAnim", camera.clip.name);

        Menu.SeriesMainBtn(Scenes.Find("SeriesPanel"));
        Assert.Equal("SeriesCamAnim", camera.clip.name);
        Menu.BackBtn();
        Assert.False(Play.Active("SeriesPanel"));
        Assert.True(Play.Active("CareerPanel"));

        Menu.BackBtn();
        Assert.False(Play.Active("CareerPanel"));
        Assert.True(Play.Active("MainMenuPanel"));
        Assert.Equal("MenuInCamAnim", camera.clip.name);

        // Escape on the main menu asks to quit.
        Play.Key(KeyCode.Escape);
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void CarsAreBrowsedBoughtAndChosen()
    {
        // With 15000 to spend, car 2 costs 20000, so it stays locked and the insufficient funds
        // button replaces Buy.
        Play.Start("Menu", (UIFunctions.playerMoneyKey, 15000));
        Menu.SelectCarMenuBtn(Scenes.Find("CarSelectPanel"));
        Assert.False(Play.Get<Button>("prevCarBtn").interactable);
        Menu.NextCarBtn();
        Menu.NextCarBtn();
        Assert.Equal("$20000", Play.Text("CarPriceTxt"));
        Assert.True(Play.Active("LockedImage"));
        Assert.True(Play.Active("InsufficientFundsBtnCarSelect"));
        Assert.False(Play.Active("BuyCarBtn"));
        Menu.NextCarBtn();
        Menu.NextCarBtn();
        Menu.NextCarBtn();
        Assert.False(Play.Get<Button>("nextCarBtn").interactable);
        Assert.True(Play.Active("Car4"));

        // Three steps back, from car 4 to car 1, priced 10000; buying it leaves 15000 - 10000 =
        // 5000 and also selects it.
        for (int car = 4; car > 1; car--)
            Menu.PrevCarBtn();
        Assert.Equal("$10000", Play.Text("CarPriceTxt"));
        Assert.True(Play.Active("BuyCarBtn"));
        Menu.BuyBtn();
        Assert.Equal("$5000", Play.Text("PlayerMoneyTxt"));
        Menu.UpgradeMenuBtn(Scenes.Find("upgradePanel"));
        Assert.Equal("$5000", Play.Text("PlayerMoneyUpgradeMenu"));
        Assert.Equal(5000, PlayerPrefs.GetInt(UIFunctions.playerMoneyKey, 0));
        Assert.Equal(1, PlayerPrefs.GetInt("Car1", 0));
        Assert.Equal(1, PlayerPrefs.GetInt(UIFunctions.selectedCarKey, 0));

        // Car 0 is owned with no saved key, so it offers Select; choosing it and then car 1 again
        // ends with car 1 in the menu and in the race.
        Menu.PrevCarBtn();
        Assert.True(Play.Active("SelectCarBtn"));
        Menu.ChooseCarBtn();
        Assert.Equal(0, PlayerPrefs.GetInt(UIFunctions.selectedCarKey, 1));
        Menu.NextCarBtn();
        Assert.False(Play.Active("LockedImage"));
        Menu.ChooseCarBtn();
        Menu.BackBtn();
        Assert.True(Play.Active("Car1"));

        Menu.NewGame();
        Engine.Frame();
        Assert.True(Play.Active("Car1"));
        Assert.False(Play.Active("Car0"));
    }

    [Fact]
    public void UpgradesCostMoneyAndRaiseTheGearSpeeds()
    {
        // With 3000, tires cost 800 (2200 left, next level 1600) and the gear upgrade 1200 (1000
        // left); the engine's 2000 is out of reach, so its button is disabled and UpgradePart does
        // nothing.
        Play.Start("Menu", (UIFunctions.playerMoneyKey, 3000));
        Menu.UpgradeMenuBtn(Scenes.Find("upgradePanel"));
        Assert.True(Play.Get<Button>("UpgradePartBtn").interactable);
        Menu.UpgradePart();
        Assert.Equal("$2200", Play.Text("PlayerMoneyUpgradeMenu"));
        Assert.Equal("Level 1/3", Play.Text("CarPartLevelTxt"));
        Assert.Equal("1600", Play.Text("CarPartPrice"));
        Assert.Equal(1, Play.Get<Slider>("tireSlider").value);
        Assert.Equal(1, PlayerPrefs.GetInt(UIFunctions.tiresIncKey, 0));

        Menu.GearBtn();
        Assert.Equal("Level 0/3", Play.Text("CarPartLevelTxt"));
        Menu.UpgradePart();
        Assert.Equal(1000, PlayerPrefs.GetInt(UIFunctions.playerMoneyKey, 0));
        Assert.Equal(1, PlayerPrefs.GetInt(UIFunctions.transmissionLevelKey, 0));

        Menu.EngineBtn();
        Assert.Equal("2000", Play.Text("CarPartPrice"));
        Assert.True(Play.Active("InsufficientFundsBtnUpgrade"));
        Assert.False(Play.Get<Button>("UpgradePartBtn").interactable);
        Menu.UpgradePart();
        Assert.Equal(0, PlayerPrefs.GetInt(UIFunctions.engineLevelKey, 0));
        Assert.Equal("$1000", Play.Text("PlayerMoneyTxt"));

        Menu.NewGame();
        Engine.Frame();
        // The static gear speeds are read once the race loads with tires and transmission each at
        // level 1.
        Assert.Equal(new[] { 2f, 16f, 36f, 50f, 72f, 87f, 97f }, SimpleCarController.gearSpeeds);
    }

    [Fact]
    public void AFullPartCannotBeBought()
    {
        // With the transmission already at level 3 of 3, the price reads Full and neither money
        // nor level changes.
        Play.Start("Menu", (UIFunctions.playerMoneyKey, 9000), (UIFunctions.transmissionLevelKey, 3));
        Menu.GearBtn();
        Assert.Equal("Full", Play.Text("CarPartPrice"));
        Menu.UpgradePart();
        Assert.Equal(9000, PlayerPrefs.GetInt(UIFunctions.playerMoneyKey, 0));
        Assert.Equal(3, PlayerPrefs.GetInt(UIFunctions.transmissionLevelKey, 0));
    }

    [Theory]
    [InlineData(1, 1)]
    [InlineData(5, 2)]
    [InlineData(9, 3)]
    public void ARaceStartsAfterItsInterstitialOnItsTrack(int race, int scene)
    {
        // Races 1, 5 and 9 land on Race1, Race2 and Race3. The interstitial shows and the banner
        // hides at once, but the track loads only after more than 1.4 s and by 1.6 s of game time.
        Play.Start("Menu");
        Menu.RaceSelectBtn(race);
        Menu.RaceBtn();
        Assert.Contains("Ad: interstitial shown", Play.Output.ToString());
        Assert.False(AdmobAd.Instance().BannerShown);
        Scenes.Wait(1.4f);
        Assert.Equal(0, Application.loadedLevel);
        Scenes.Wait(0.2f);
        Assert.Equal(scene, Application.loadedLevel);
        Assert.Equal(race, PlayerPrefs.GetInt(UIFunctions.thisRaceKey, 0));
    }

    [Fact]
    public void OtherMenuButtonsLoadTheirScenesAndOpenTheirPages()
    {
        // Each button is paired with the build index loaded one frame after its click, and the
        // menu is restarted for every pair.
        var buttons = new (Action<UIFunctions> click, int scene)[]
        {
            (ui => ui.NewGame(), 1), (ui => ui.Home(), 0), (ui => ui.LoadLevel(2), 2), (ui => ui.LoadLevel("Splash"), 4),
            (ui => ui.ContinueGame(), 1), (ui => ui.NextScene(), 1), (ui => ui.ReplayLevel(), 0), (ui => ui.PanelHideRateUs(null), 0),
        };
        foreach ((Action<UIFunctions> click, int scene) in buttons)
        {
            Play.Start("Menu");
            click(Menu);
            Engine.Frame();
            Assert.Equal(scene, Application.loadedLevel);
        }
        // A button in the table opened a page, which the stub's OpenURL logged.
        Assert.Contains("com.example.spaceshuttle", Play.Output.ToString());

        // With current level 3 saved, ContinueGame goes to Race3, whereas without that key it went
        // to index 1.
        Play.Start("Menu", (UIFunctions.currentLevelKey, 3));
        Menu.PanelShow(Scenes.Find("SeriesPanel"));
        Menu.PanelHide(Scenes.Find("MainMenuPanel"));
        Assert.True(Play.Active("SeriesPanel"));
        Assert.False(Play.Active("MainMenuPanel"));
        // The rate and more-games buttons only log their store pages here.
        Menu.RateUs();
        Menu.MoreGames();
        Menu.ContinueGame();
        Engine.Frame();
        Assert.Equal("Race3", Application.loadedLevelName);
        Assert.Contains("details?id=com.example.dragracing", Play.Output.ToString());
        Assert.Contains("developer?id=Example+Studio", Play.Output.ToString());
    }
}
