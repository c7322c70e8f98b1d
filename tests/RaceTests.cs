/*
 * Drives the race scenes end to end and checks what the player sees and what is saved: the
 * countdown, shift grading, chained shift boosts, an engine blow-out, lane changes, the opponent,
 * prize and unlock rules, the pause menu, and sound and wheel effects. Each test starts a scene
 * through Play, optionally with preference key/value pairs, then advances time with Scenes.Wait,
 * Play.Until or Play.Drive before it asserts. The tests read static fields of SimpleCarController
 * such as started, raceOver, raceResult and gearSpeeds. The tests therefore rely on Play.Start to
 * bring that state back to its starting values.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RaceTests
{
    static SimpleCarController Car => Play.Get<SimpleCarController>("Player");
    static Rigidbody Body => Play.Get<Rigidbody>("Player");
    /// <summary>
    /// Returns the stored integer, or the fallback when the key has never been written, so a fresh
    /// run reads 0.
    /// </summary>
    static int Pref(string key, int unset = 0) => PlayerPrefs.GetInt(key, unset);

    [Fact]
    public void TheCountdownStartsTheRaceAtGo()
    {
        // For each count from 3 down to 1 the text is checked and the car must still be at z = 0,
        // then 1.2 s passes. After three steps, about 3.7 s in, the text must read GO!.
        Play.Start("Race1");
        Scenes.Wait(0.1f);
        foreach (string count in new[] { "3", "2", "1" })
        {
            Assert.Equal(count, Play.Text("countDownText"));
            Assert.Equal(0f, Play.Z("Player"));
            Scenes.Wait(1.2f);
        }
        Assert.Equal("GO!", Play.Text("countDownText"));
        // One frame after GO! the player's rotation must be the identity, and the gear visual is
        // not shown yet.
        Engine.Frame();
        Assert.Equal(new Quaternion(0, 0, 0, 1), Scenes.Find("Player").transform.rotation);
        Assert.False(Play.Active("gearVisualImg"));
        // A further 1.2 s is enough to reach the blue shift light while the car reports a positive
        // speed and has moved forward.
        Scenes.Wait(1.2f);
        Assert.True(Play.Light(Play.Blue));
        Assert.False(Play.Active("gearTxt"));
        Assert.True(int.Parse(Play.Text("speedTxt")) > 0);
        Assert.True(Play.Z("Player") > 0f);
    }

    [Fact]
    public void ShiftsAreGradedEarlyPerfectOrLate()
    {
        Play.Start("Race1");
        Play.Until(() => SimpleCarController.started);
        Scenes.Wait(1f);
        // One second after the start is too soon, so the shift is graded Early. Gear 1's speed
        // then matches the body's current forward velocity.
        Play.Key(KeyCode.G);
        Assert.Equal("Early Shift", Play.Text("gearTxt"));
        Assert.Equal(Play.Blue, Play.Get<UnityEngine.UI.Text>("gearTxt").color);
        Assert.Equal(Body.velocity.z, SimpleCarController.gearSpeeds[1]);

        Play.Until(() => Play.Light(Play.Green));
        Play.Key(KeyCode.G);
        Assert.Equal("Perfect Shift", Play.Text("gearTxt"));
        Assert.Equal(Play.Green, Play.Get<UnityEngine.UI.Text>("gearTxt").color);
        // A perfect shift raises gear 2's top speed from 34 to 36, +2.
        Assert.Equal(34f + 2f, SimpleCarController.gearSpeeds[2]);

        Play.Until(() => Play.Light(Play.Red));
        Play.Key(KeyCode.G);
        Assert.Equal("Late Shift", Play.Text("gearTxt"));
        // A late shift lowers gear 3's top speed from 48 to 45, −3.
        Assert.Equal(48f - 3f, SimpleCarController.gearSpeeds[3]);
    }

    [Fact]
    public void PerfectShiftsChainTheirBoostAndAHeldGearBlowsTheEngine()
    {
        Play.Start("Race1");
        // Play.Drive runs until gear 2's speed leaves its base of 34. The expected totals show
        // that boosts add up across shifts: gear 1 becomes 14 + 2 + 8 = 24, and gear 2 becomes 34
        // + 2 + 6 = 42.
        Play.Drive(() => SimpleCarController.gearSpeeds[2] != 34f);
        Assert.Equal(14f + 2f + 8f, SimpleCarController.gearSpeeds[1]);
        Assert.Equal(34f + 2f + 6f, SimpleCarController.gearSpeeds[2]);

        // After the boosts, the test then waits for the totalled state, which ends the race as a
        // loss.
        Play.Until(() => Car.totalled);
        Assert.Equal("Engine Blown", Play.Text("gearTxt"));
        Assert.True(SimpleCarController.raceOver);
        Assert.False(SimpleCarController.raceResult);
        // The lost panel only appears after a 1.6 s wait, and by then the car canvas is hidden and
        // time is frozen.
        Scenes.Wait(1.6f);
        Assert.True(Play.Active("raceLostPanel"));
        Assert.False(Play.Active("CarCanvas"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void ArrowKeysChangeLaneOnceTheRaceHasStarted()
    {
        Play.Start("Race1");
        // An arrow key pressed before the start must not set a lane flag.
        Play.Key(KeyCode.LeftArrow);
        Assert.False(Car.left);
        Play.Until(() => SimpleCarController.started);
        Play.Key(KeyCode.LeftArrow);
        Assert.True(Car.left);
        Assert.Equal("LaneLeft", Play.Get<Animation>("Player").clip.name);
        Assert.Equal("BodyLeanLeft", Play.Get<Animation>("carBody").clip.name);
        // Pressing the opposite arrow sets the new flag and clears the previous one.
        Play.Key(KeyCode.RightArrow);
        Assert.True(Car.right);
        Assert.False(Car.left);
        Assert.Equal("LaneRight", Play.Get<Animation>("Player").clip.name);
    }

    [Fact]
    public void TheOpponentShiftsByItselfAndIsFasterInLaterRaces()
    {
        Play.Start("Race1");
        Scenes.Wait(8f);
        float firstRace = Play.Z("AI");
        // After 8 s the opponent must be faster than 17, which is gear 1's 14 plus 3, so it has
        // shifted without any input.
        Assert.True(Play.Get<Rigidbody>("AI").velocity.z > 14f + 3f);

        // Race 9 is loaded into the Race3 scene, and its opponent must end up further along than
        // the Race1 opponent did after the same 8 s.
        Play.Start("Race3", (UIFunctions.thisRaceKey, 9));
        Scenes.Wait(8f);
        Assert.True(Play.Z("AI") > firstRace);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(0)]
    public void AWinPaysThePrizeAndUnlocksTheNextRace(int music)
    {
        // The test runs with music on (1) and off (0). Either way, no object tagged Music may
        // remain after the win.
        Play.Start("Race1", (UIFunctions.musicPrefKey, music));
        Play.DriveToFinish();
        Assert.True(SimpleCarController.raceResult);
        // The first win pays 1200 and moves both the current race and the info counter to 2.
        Assert.Equal(1200, Pref(UIFunctions.playerMoneyKey));
        Assert.Equal(2, Pref(UIFunctions.currentRaceKey));
        Assert.Equal(2, Pref(UIFunctions.infoKey));
        Assert.Null(GameObject.FindGameObjectWithTag("Music"));
        Assert.True(Play.Active("raceWinCam"));
        Assert.False(Play.Active("Cam"));
        Assert.False(Play.Get<AudioSource>("carEngine").isPlaying);

        // The prize text is checked one frame later, after the win screen has filled it in.
        Engine.Frame();
        Assert.Equal("PRIZE: $1200", Play.Text("raceWinMoney"));
        AudioSource winSound = Play.Get<AudioSource>("raceWinAudio");
        Assert.True(winSound.isPlaying);
        // The win sound is stopped by hand so the test can check that nothing starts it again
        // while the panel appears.
        winSound.Stop();
        Scenes.Wait(1.5f);
        Assert.False(winSound.isPlaying);
        Assert.True(Play.Active("raceWinPanel"));
        Assert.False(Play.Active("raceLostPanel"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Theory]
    [InlineData(9, 9, 9000, 9, 3)]
    [InlineData(3, 3, 3000, 4, 2)]
    [InlineData(1, 5, 1200, 5, 1)]
    public void AWinUnlocksOnlyPastTheNewestRaceAndUpToTheLast(int race, int unlocked, int prize, int nowUnlocked, int series)
    {
        // Scene number = (race − 1) % 3 + 1. Race 9 gives 8 % 3 + 1 = Race3, race 3 gives Race3,
        // and race 1 gives Race1. An engine upgrade of 40 is set so the player wins.
        Play.Start("Race" + ((race - 1) % 3 + 1), (UIFunctions.thisRaceKey, race), (UIFunctions.currentRaceKey, unlocked),
            (UIFunctions.engineIncKey, 40));
        Play.DriveToFinish();
        Assert.True(SimpleCarController.raceResult);
        Assert.Equal(prize, Pref(UIFunctions.playerMoneyKey));
        // The unlock only moves forward when the race won is the newest one unlocked. Winning race
        // 3 with 3 unlocked gives 4. Winning race 1 with 5 unlocked keeps 5. Winning race 9 keeps
        // 9, the last race. The series key defaults to 1 when it is unset.
        Assert.Equal(nowUnlocked, Pref(UIFunctions.currentRaceKey));
        Assert.Equal(series, Pref(UIFunctions.currentSeriesKey, 1));
    }

    [Fact]
    public void ALossShowsTheLostPanelAndTheHelpTextGoes()
    {
        // Race 9 without upgrades is lost. The help text is visible at first but is gone after a
        // restart.
        Play.Start("Race3", (UIFunctions.thisRaceKey, 9));
        Assert.True(Play.Active("infoTxt"));
        Play.DriveToFinish();
        Assert.False(SimpleCarController.raceResult);
        Assert.Equal(0, Pref(UIFunctions.playerMoneyKey));
        Assert.True(Play.Active("raceLoseCam"));
        Scenes.Wait(1.6f);
        Assert.True(Play.Active("raceLostPanel"));
        Assert.False(Play.Active("raceWinPanel"));
        Assert.Equal(0f, Time.timeScale);

        Play.Get<RaceUIFuncs>("RaceUIFuncs").RestartGame();
        Scenes.Wait(0.1f);
        Assert.False(Play.Active("infoTxt"));
    }

    [Fact]
    public void TheRaceMenuPausesResumesRestartsAndLeaves()
    {
        Play.Start("Menu");
        Play.Get<UIFunctions>("UIFunctions").RaceBtn();
        Scenes.Wait(1.6f);
        Play.Until(() => SimpleCarController.started);
        RaceUIFuncs menu = Play.Get<RaceUIFuncs>("RaceUIFuncs");
        // While paused, one second of waiting leaves z unchanged and the listener volume at 0.
        // AudioVolume then sets it back to 1.
        menu.PauseGame(Scenes.Find("PausePanel"));
        float z = Play.Z("Player");
        Scenes.Wait(1f);
        Assert.Equal(z, Play.Z("Player"));
        Assert.True(Play.Active("PausePanel"));
        Assert.Equal(0f, AudioListener.volume);
        menu.AudioVolume();
        Assert.Equal(1f, AudioListener.volume);

        menu.ResumeGame(Scenes.Find("PausePanel"));
        Scenes.Wait(0.1f);
        Assert.True(Play.Z("Player") > z);
        Assert.False(Play.Active("PausePanel"));
        menu.RestartGame();
        Engine.Frame();
        // A restart stays on level 1 and puts the car back at z = 0. GoToMenu then goes to level
        // 0.
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(0f, Play.Z("Player"));
        Play.Get<RaceUIFuncs>("RaceUIFuncs").GoToMenu();
        Engine.Frame();
        Assert.Equal(0, Application.loadedLevel);
        // The captured log must contain exactly four interstitial messages across the whole
        // sequence above.
        Assert.Equal(4, Regex.Matches(Play.Output.ToString(), "interstitial shown").Count);

        Play.Start("Race2");
        Play.Get<RaceUIFuncs>("RaceUIFuncs").PauseGame(Scenes.Find("PausePanel"));
        // Escape from the pause state leaves for level 0 and restores both time scale and volume
        // to 1.
        Play.Key(KeyCode.Escape);
        Assert.Equal(0, Application.loadedLevel);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1f, AudioListener.volume);
    }

    [Fact]
    public void TireScreechFadesAfterGoAndWheelsTurnUntilTheFinish()
    {
        Play.Start("Race1");
        AudioSource screech = Play.Get<AudioSource>("tireScreechAudio");
        Transform wheel = Scenes.Find("wheel").transform;
        Play.Until(() => SimpleCarController.started);
        Assert.True(screech.isPlaying);
        Assert.Equal(0f, wheel.eulerAngles.z);
        Scenes.Wait(1f);
        // The screech fades after GO!: about half volume after 1 s and silent after 2.1 s, while
        // the wheel has started turning.
        Assert.InRange(screech.volume, 0.4f, 0.6f);
        Scenes.Wait(1.1f);
        Assert.Equal(0f, screech.volume);
        Assert.True(wheel.eulerAngles.z < 0f);

        Play.DriveToFinish();
        // After the finish the wheel angle must stay fixed for 0.5 s.
        float turned = wheel.eulerAngles.z;
        Scenes.Wait(0.5f);
        Assert.Equal(turned, wheel.eulerAngles.z);
    }
}
