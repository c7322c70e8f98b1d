// The host's scenes: each scene of the build made in code from the real scripts of src/, with every field
// that they read wired to an object named after that field, as Unity would load them from scene files.
// Art and sound are blank named placeholders.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Register, then Start, sets up a scene; Find and Find&lt;T&gt; then look up its objects by name
/// for the host and the tests.
/// </summary>
public static class Scenes
{
    /// <summary>The build's scenes in order: 0 Menu, 1-3 the race tracks, 4 Splash.</summary>
    public static readonly string[] Names = { "Menu", "Race1", "Race2", "Race3", "Splash" };
    /// <summary>
    /// The z of the FinishLine object in every race scene.
    /// </summary>
    public const float FinishLineZ = 402f;

    /// <summary>
    /// Start calls Register every time, and this flag keeps the builders from being added to Engine
    /// more than once.
    /// </summary>
    static bool registered;

    public static void Register()
    {
        if (registered)
            return;
        registered = true;
        // Scenes are added in the order of Names; the three races share BuildRace, so the tracks
        // differ only by name and index.
        Engine.AddScene("Menu", BuildMenu);
        for (int race = 1; race <= 3; race++)
            Engine.AddScene("Race" + race, BuildRace);
        Engine.AddScene("Splash", BuildSplash);
    }

    /// <summary>Loads the scene and runs its first frame, as the player's start does.</summary>
    public static void Start(string scene)
    {
        Register();
        Engine.Load(scene);
        // One frame runs right after loading, so the first command or assertion meets a scene that
        // has already run once.
        Engine.Frame();
    }

    /// <summary>Lets that much game time run, in frames of Engine.FixedStep.</summary>
    public static void Wait(float seconds)
    {
        // The frame count is rounded: with a step of 0.1, a wait of 0.25 s runs 2 frames (halves
        // go to even), and zero or negative waits run none.
        for (int i = (int)System.Math.Round(seconds / Engine.FixedStep); i > 0; i--)
            Engine.Frame();
    }

    /// <summary>The first object of the scene with that name, active or not.</summary>
    public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name);

    /// <summary>
    /// Null when there is no such object or it has no T; the class constraint is what allows the ?.
    /// chain.
    /// </summary>
    public static T Find<T>(string name) where T : class => Find(name)?.GetComponent<T>();

    static void BuildMenu()
    {
        // Menu and race builders each begin with analytics on its own object; the Splash builder
        // has none.
        Obj("GoogleAnalytics").AddComponent<GoogleAnalytics>();
        Animation menuCam = Add<Animation>("CameraObj");
        MenuManager menuManager = Add<MenuManager>("MenuManager");
        // The menu camera gets its start clip here, and UIFunctions later gets this same camera
        // object through CameraObj.
        menuManager.MenuCamClips = Anims("MenuCamStart");
        menuManager.MenuCam = menuCam;

        GameObject music = Obj("MusicManagerObj");
        // The music source starts on load, with two menu clips handed to MenuMusicScript, while
        // the sound object holds the button click.
        music.AddComponent<AudioSource>().playOnAwake = true;
        music.AddComponent<MenuMusicScript>().music = new[] { Clip("MenuMusic1"), Clip("MenuMusic2") };
        GameObject sound = Obj("SoundManagerObj");
        sound.AddComponent<AudioSource>().clip = Clip("ButtonClick");

        UIFunctions ui = Add<UIFunctions>("UIFunctions");
        ui.soundBtn = Add<Button>("soundBtn");
        ui.musicBtn = Add<Button>("musicBtn");
        ui.soundOffImg = Art("SoundOff");
        ui.SoundOnImg = Art("SoundOn");
        ui.MusicOnImg = Art("MusicOn");
        ui.MusicOffImg = Art("MusicOff");
        ui.MenuInCamAnim = Anims("MenuInCamAnim")[0];
        ui.CareerCamAnim = Anims("CareerCamAnim")[0];
        ui.CarSelectCamAnim = Anims("CarSelectCamAnim")[0];
        ui.SeriesCamAnim = Anims("SeriesCamAnim")[0];
        ui.QuitGameAnim = Anims("QuitGameAnim")[0];
        ui.CameraObj = menuCam.gameObject;
        // Objects built inactive start hidden; of the panels, only MainMenuPanel, ExitPanel and
        // TitlePanel begin shown.
        ui.backBtn = Obj("backBtn", null, false);
        ui.nextCarBtn = Add<Button>("nextCarBtn").gameObject;
        ui.prevCarBtn = Add<Button>("prevCarBtn").gameObject;
        ui.BuyCarBtn = Obj("BuyCarBtn", null, false);
        ui.InsufficientFundsBtnCarSelect = Obj("InsufficientFundsBtnCarSelect", null, false);
        ui.SelectCarBtn = Obj("SelectCarBtn", null, false);
        ui.MainMenuPanel = Obj("MainMenuPanel");
        ui.CareerPanel = Obj("CareerPanel", null, false);
        ui.CarSelectPanel = Obj("CarSelectPanel", null, false);
        ui.SeriesPanel = Obj("SeriesPanel", null, false);
        ui.ExitPanel = Obj("ExitPanel");
        ui.TitlePanel = Obj("TitlePanel");
        // Car0 to Car4 are the menu's car models, all hidden; the index is the car number used by
        // saved keys such as "Car2".
        ui.Cars = Enumerable.Range(0, 5).Select(i => Obj("Car" + i, null, false)).ToArray();
        // raceLock1 to raceLock9 sit under the hidden CareerPanel and the series locks under the
        // hidden SeriesPanel, so their own active flag differs from whether they show.
        ui.raceLocks = Enumerable.Range(1, 9).Select(i => Obj("raceLock" + i, ui.CareerPanel)).ToArray();
        ui.seriesLocks = Enumerable.Range(1, 3).Select(i => Obj("seriesLock" + i, ui.SeriesPanel)).ToArray();
        // Series locks start as buttons that cannot be pressed.
        foreach (GameObject seriesLock in ui.seriesLocks)
            seriesLock.AddComponent<Button>().interactable = false;
        ui.carNames = Enumerable.Range(0, 5).Select(i => Art("CarName" + i)).ToArray();
        // The car name image, locked badge and price text sit on the car select panel and show
        // only when it is open.
        ui.CarName = Add<Image>("CarName", ui.CarSelectPanel);
        ui.LockedImage = Add<Image>("LockedImage", ui.CarSelectPanel, false);
        // Texts start empty and are filled in by the scripts; with nothing saved, the tests read
        // "$0" here.
        ui.PlayerMoneyTxt = Label("PlayerMoneyTxt", "");
        ui.CarPriceTxt = Label("CarPriceTxt", "", ui.CarSelectPanel);
        ui.engineSlider = Add<Slider>("engineSlider");
        ui.gearSlider = Add<Slider>("gearSlider");
        ui.tireSlider = Add<Slider>("tireSlider");
        ui.musicToggle = Add<Toggle>("musicToggle");
        ui.soundToggle = Add<Toggle>("soundToggle");
        ui.MusicManagerObj = music;
        ui.SoundManagerObj = sound;

        // The upgrade panel starts hidden and holds the part level, price, money and upgrade
        // button.
        GameObject upgradePanel = Obj("upgradePanel", null, false);
        ui.CarPartLevelTxt = Label("CarPartLevelTxt", "", upgradePanel);
        ui.CarPartPrice = Label("CarPartPrice", "", upgradePanel);
        ui.PlayerMoneyUpgradeMenu = Label("PlayerMoneyUpgradeMenu", "", upgradePanel);
        ui.UpgradePartBtn = Add<Button>("UpgradePartBtn", upgradePanel).gameObject;
        ui.InsufficientFundsBtnUpgrade = Obj("InsufficientFundsBtnUpgrade", upgradePanel, false);
    }

    static void BuildRace()
    {
        Obj("GoogleAnalytics").AddComponent<GoogleAnalytics>();
        // Pure blue, red and green, handed to the car controller below.
        Color blue = new Color(0f, 0f, 1f), red = new Color(1f, 0f, 0f), green = new Color(0f, 1f, 0f);

        // The player's car in the right lane, its body holding the five car models.
        GameObject player = Obj("Player", null, true, 5f);
        // Tags let scripts and tests find objects by tag instead of by name: Player, AI, Sound,
        // Music, FinishLine and RoadHit.
        player.tag = "Player";
        player.AddComponent<Rigidbody>();
        player.AddComponent<Collider>();
        player.AddComponent<Animation>();
        GameObject carBody = Obj("carBody", player);
        carBody.AddComponent<Animation>();
        // The five race models, all hidden, go to manager.Cars; in the tests, the saved selected
        // car is the one shown once the race loads.
        GameObject[] models = Enumerable.Range(0, 5).Select(i => Obj("Car" + i, carBody, false)).ToArray();
        // Four objects are all named "wheel", so "show wheel" lists four lines.
        for (int i = 0; i < 4; i++)
            Obj("wheel", carBody).AddComponent<WheelRotation>();
        // Coordinates are world positions, not offsets: the camera stands at (5, 2, -6), which is
        // 2 up and 6 behind the car's start at x 5.
        GameObject cam = Obj("Cam", player, true, 5f, 2f, -6f);
        cam.AddComponent<Animation>();
        GameObject carCanvas = Obj("CarCanvas");
        GameObject countDownText = Obj("countDownText", carCanvas);
        countDownText.AddComponent<Text>();
        countDownText.AddComponent<Animation>().clip = Anims("CountDownPop")[0];
        GameObject raceWinPanel = Obj("raceWinPanel", null, false);

        SimpleCarController car = player.AddComponent<SimpleCarController>();
        car.carBody = carBody;
        car.Cam = cam;
        car.gearNOS = Obj("gearNOS", player, false);
        car.EntireCar = player;
        car.gearVisualImg = Add<Image>("gearVisualImg", carCanvas, false).gameObject;
        // This point is further back and higher, at (5, 4, -12).
        car.camTotalledPos = Obj("camTotalledPos", player, true, 5f, 4f, -12f);
        car.countDownText = countDownText;
        car.raceWinCam = Obj("raceWinCam", player, false);
        car.raceLoseCam = Obj("raceLoseCam", player, false);
        car.raceWinPanel = raceWinPanel;
        car.raceLostPanel = Obj("raceLostPanel", null, false);
        car.CarCanvas = carCanvas;
        // Clip lists keep a fixed order: lane right then left; body shift, lean right, lean left,
        // blown; camera gear 2 then 3.
        car.carLaneAnims = Anims("LaneRight", "LaneLeft");
        car.carBodyAnims = Anims("BodyShift", "BodyLeanRight", "BodyLeanLeft", "BodyBlown");
        car.gearCamAnims = Anims("CamGear2", "CamGear3");
        car.speedTxt = Label("speedTxt", "0", carCanvas);
        car.gearTxt = Label("gearTxt", "", carCanvas);
        car.blue = blue;
        car.red = red;
        car.green = green;
        // The engine sound starts on load, while the gear shift sound waits to be played.
        car.carEngine = Sound("carEngine", "Engine", true, player);
        car.gearSound = Sound("gearSound", "GearShift", false, player);
        Add<manager>("manager").Cars = models;

        // The opponent in the left lane.
        GameObject ai = Obj("AI", null, true, 9f);
        ai.tag = "AI";
        ai.AddComponent<Rigidbody>();
        ai.AddComponent<Collider>();
        ai.AddComponent<Animation>();
        SimpleCarControllerAI opponent = ai.AddComponent<SimpleCarControllerAI>();
        // With no coordinates given, the opponent's parts take its position, so AIcamTotalledPos
        // sits on the car rather than behind it like the player's.
        opponent.carBody = Obj("AIcarBody", ai);
        opponent.carBody.AddComponent<Animation>();
        opponent.Cam = Obj("AICam", ai);
        opponent.Cam.AddComponent<Animation>();
        opponent.gearNOS = Obj("AIgearNOS", ai, false);
        opponent.EntireCar = ai;
        opponent.camTotalledPos = Obj("AIcamTotalledPos", ai);
        // The opponent gets the player's clip arrays themselves, not copies.
        opponent.carLaneAnims = car.carLaneAnims;
        opponent.carBodyAnims = car.carBodyAnims;
        opponent.gearCamAnims = car.gearCamAnims;

        RaceUIFuncs raceUI = Add<RaceUIFuncs>("RaceUIFuncs");
        raceUI.raceWinMoney = Label("raceWinMoney", "", raceWinPanel);
        // The hint shown before the start.
        raceUI.infoTxt = Label("infoTxt", "Shift up when the light turns green");
        // Made hidden but not wired to any field here.
        Obj("PausePanel", null, false);

        // The object tagged Sound parents the screech and win sounds, while Music stands alone at
        // the root.
        GameObject sounds = Obj("Sound");
        sounds.tag = "Sound";
        SoundManager soundManager = Add<SoundManager>("SoundManager");
        soundManager.tireScreechAudio = Sound("tireScreechAudio", "TireScreech", true, sounds);
        soundManager.raceWinAudio = Sound("raceWinAudio", "RaceWin", false, sounds);
        Sound("Music", "RaceMusic", true, null).tag = "Music";

        ParticleManager particles = Add<ParticleManager>("ParticleManager");
        particles.carSpeed = car.speedTxt;
        // Four spawn points under the player, for i = 0 to 3, at x 3, 5, 7, 9, y 1 and z 10, 15,
        // 20, 25.
        particles.particleSpawnPts = Enumerable.Range(0, 4).Select(i => Obj("particleSpawnPt", player, true, 3f + 2f * i, 1f, 10f + 5f * i).transform).ToArray();

        ObjectPoolerScript pooler = Add<ObjectPoolerScript>("ObjectPoolerScript");
        // The pool's two object kinds are made from a road segment at z 0 and a speed sparkle.
        pooler.pooledObjectType1 = Engine.MakePrefab(RoadSegment(0f));
        GameObject sparkle = Obj("speedParticle");
        sparkle.AddComponent<SparkleScript>();
        pooler.pooledObjectType2 = Engine.MakePrefab(sparkle);

        // The scenery follows the car: road spawner in front, destroyer behind.
        GameObject mover = Obj("EnvironmentMover");
        mover.AddComponent<EnvironmentMover>().car = player;
        GameObject spawner = Obj("RoadSpawner", mover, true, 0f, 0f, 20f);
        spawner.AddComponent<Collider>();
        spawner.AddComponent<RoadSpawner>();
        GameObject destroyer = Obj("DestroyerScript", mover, true, 0f, 0f, -40f);
        destroyer.AddComponent<Collider>();
        destroyer.AddComponent<DestroyerScript>();
        // A road segment already lies at z 40 when the race starts.
        RoadSegment(40f);

        // A tagged trigger at FinishLineZ.
        GameObject finishLine = Obj("FinishLine", null, true, 0f, 0f, FinishLineZ);
        finishLine.tag = "FinishLine";
        finishLine.AddComponent<Collider>();
    }

    static void BuildSplash()
    {
        // Splash gets four camera shots, with the first set as the camera's clip, the intro clip
        // on the body, four wheel animations and a hidden blackout screen.
        SplashSceneManager splash = Add<SplashSceneManager>("SplashSceneManager");
        splash.camAnims = Anims("CamShot1", "CamShot2", "CamShot3", "CamShot4");
        splash.carAnims = Anims("CarBodyIntro");
        splash.wheelRotation = Anims("WheelStill", "WheelSpin");
        splash.cameraAnim = Add<Animation>("cameraAnim");
        splash.cameraAnim.clip = splash.camAnims[0];
        splash.carBodyAnim = Add<Animation>("carBodyAnim");
        splash.carBodyAnim.clip = splash.carAnims[0];
        splash.wheels = Enumerable.Range(0, 4).Select(i => Add<Animation>("wheel")).ToArray();
        splash.BlackOutScreen = Obj("BlackOutScreen", null, false);
    }

    /// <summary>A road segment with its "RoadHit" trigger at its start.</summary>
    static GameObject RoadSegment(float z)
    {
        GameObject segment = Obj("roadSegment", null, true, 0f, 0f, z);
        // The trigger is given no coordinates, so it takes the segment's position.
        GameObject hit = Obj("RoadHit", segment);
        hit.tag = "RoadHit";
        hit.AddComponent<Collider>();
        return segment;
    }

    /// <summary>An object at that place, or at its parent's place when none is given.</summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true, float x = 0f, float y = 0f, float z = 0f)
    {
        GameObject obj = new GameObject(name);
        obj.SetActive(active);
        if (parent != null)
        {
            obj.transform.parent = parent.transform;
            // All-zero coordinates mean none were given, so a child cannot be placed at the origin
            // under a parent elsewhere: Obj("x", p) with p at (5, 0, 0) lands at (5, 0, 0).
            if (x == 0f && y == 0f && z == 0f)
                obj.transform.position = parent.transform.position;
        }
        // Given coordinates are set as the world position after parenting, whatever the parent's
        // place.
        if (x != 0f || y != 0f || z != 0f)
            obj.transform.position = new Vector3(x, y, z);
        return obj;
    }

    /// <summary>
    /// One new object carrying one new component, which is what most fields want.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() =>
        Obj(name, parent, active).AddComponent<T>();

    static Text Label(string name, string text, GameObject parent = null)
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// playOnAwake is all that separates sounds that start on load from ones the scripts play.
    /// </summary>
    static AudioSource Sound(string name, string clip, bool playOnAwake, GameObject parent)
    {
        AudioSource source = Add<AudioSource>(name, parent);
        source.clip = Clip(clip);
        source.playOnAwake = playOnAwake;
        return source;
    }

    /// <summary>
    /// Blank assets carry only a name, which is what "show" prints and the tests compare.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };
    static Sprite Art(string name) => new Sprite { name = name };
    static AnimationClip[] Anims(params string[] names) => names.Select(n => new AnimationClip { name = n }).ToArray();
}
