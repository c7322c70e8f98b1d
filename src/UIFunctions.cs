/*
 * Runs the main menu of a racing game. Awake restores saved settings, owned cars, unlocked series
 * and races, part levels, money and the chosen car from PlayerPrefs. The UI button callbacks then
 * switch panels, play camera clips, browse, buy and choose cars, buy part upgrades and load
 * scenes. Each purchase writes back to PlayerPrefs under the static key strings. Part purchases
 * read the cost back from the price text, so TireBtn, GearBtn, EngineBtn or Awake must fill that
 * text before UpgradePart or CheckFunds run.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIFunctions : MonoBehaviour {
  static public bool isSoundOff = false, isMusicOff = false;
  public Button soundBtn;
  public Button musicBtn;
  public Sprite soundOffImg;
  public Sprite SoundOnImg;
  public Sprite MusicOnImg;
  public Sprite MusicOffImg;
  public AnimationClip MenuInCamAnim;
  public AnimationClip CareerCamAnim;
  public AnimationClip CarSelectCamAnim;
  public AnimationClip SeriesCamAnim;
  public AnimationClip QuitGameAnim;
  public GameObject CameraObj;
  public GameObject backBtn;
  public GameObject nextCarBtn;
  public GameObject prevCarBtn;
  public GameObject BuyCarBtn;
  public GameObject InsufficientFundsBtnCarSelect;
  public GameObject InsufficientFundsBtnUpgrade;
  public GameObject UpgradePartBtn;
  public GameObject SelectCarBtn;
  public GameObject MainMenuPanel;
  public GameObject CareerPanel;
  public GameObject CarSelectPanel;
  public GameObject SeriesPanel;
  public GameObject ExitPanel;
  public GameObject TitlePanel;
  public GameObject[] Cars;
  public GameObject[] raceLocks;
  public GameObject[] seriesLocks;
  /// <summary>
  /// Read by BackBtn while CurrentPanel is 2: 0 means the career panel itself and 1 means the car
  /// select sub-panel.
  /// </summary>
  private int CurrentSubPanel;
  /// <summary>
  /// selectedCar is the car shown while browsing; CurrentSelectedCar is the confirmed choice that
  /// is saved, and BackBtn falls back to it.
  /// </summary>
  private int selectedCar;
  private int CurrentSelectedCar;
  /// <summary>
  /// Cached copy of the saved money; UpgradePart reloads it from PlayerPrefs after a purchase.
  /// </summary>
  private int playerMoney;

  /// <summary>
  /// The Val fields hold cumulative stat increments. The Level fields count upgrades bought, from 0
  /// to 3, and index the price and value arrays.
  /// </summary>
  private int EngineVal = 0;
  private int EngineLevel = 0;
  private int TransmissionVal = 0;
  private int TransmissionLevel = 0;
  private int TiresVal = 0;
  private int TiresLevel = 0;

  private Animation MenuCamAnimComp;
  public Sprite[] carNames;
  public Image CarName;
  public Image LockedImage;
  public Text PlayerMoneyTxt;
  public Text CarPriceTxt;
  public Text CarPartLevelTxt;
  public Text CarPartPrice;
  public Text PlayerMoneyUpgradeMenu;
  // Progress bars
  public Slider engineSlider;
  public Slider gearSlider;
  public Slider tireSlider;
  public Toggle musicToggle;
  public Toggle soundToggle;
  public GameObject MusicManagerObj;
  public GameObject SoundManagerObj;

  public static int previousLevel;
  /// <summary>
  /// Indexed like Cars, carNames and carPrices: 1 marks a car the player can select and 0 a car
  /// that must be bought first.
  /// </summary>
  int[] isLockedCar = { 1, 0, 0, 0, 0 };
  int[] carPrices = { 0, 10000, 20000, 35000, 50000 };
  public static string infoKey = "ShowInfoTxt",
   engineIncKey = "EngineInc",
   engineLevelKey = "EngineLevel",
   transmissionIncKey = "TransmissionInc",
   transmissionLevelKey = "TransmissionLevel",
   tiresIncKey = "TiresInc",
   tireLevelKey = "TiresLevel",
   currentLevelKey = "currentlevel",
   selectedCarKey = "SelectedCar", playerMoneyKey = "PlayerMoney",
   thisRaceKey = "thisRace";

  //tire, gear and engine upgrade prices
  public static int[] TiresPrices = { 800, 1600, 3200 };
  /// <summary>
  /// The entry at a part's current level is the cost of its next upgrade, so a gearbox at level 1
  /// costs 2400.
  /// </summary>
  public static int[] GearPrices = { 1200, 2400, 4800 };
  public static int[] EnginePrices = { 2000, 4000, 8000 };
  // race wining money
  public static int[] raceWinMoney = { 1200, 2400, 3000, 3500, 4000, 5000, 5500, 6000, 9000 };
  //upgrade values
  public static int[] TiresValues = { 1, 1, 2 };
  /// <summary>
  /// The entry at the current level is added to the saved increment. After all three tire upgrades
  /// the saved increment is 1 + 1 + 2 = 4.
  /// </summary>
  public static int[] GearValues = { 1, 2, 3 };
  public static int[] EngineValues = { 2, 3, 5 };
  int selectedSeries = 1;
  int selectedRace = 1;
  /// <summary>
  /// 1 is the main menu, 2 the career panel and 3 the series panel; the panel buttons set it and
  /// BackBtn reads it.
  /// </summary>
  private int CurrentPanel = 1;
  private int selectPart = 1;

  public static string currentSeriesKey = "currentSeries", currentRaceKey = "currentRace";
  public static string musicPrefKey = "musicPrefs", soundPrefKey="soundPrefs";
  // Use this for initialization
  void Awake ()
    {
        // Loads an interstitial now so RaceBtn has one ready to show.
        AdmobAd.Instance().LoadInterstitialAd(true);//for FULLSCREEN ADS
        AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.SmartBanner, AdmobAd.AdLayout.Bottom);
        AdmobAd.Instance().ShowBannerAd(); // for showing Banner Ad 

        int m = 1, s = 1;
    //check if music track should start
    m = PlayerPrefs.GetInt(musicPrefKey, 1);
    s = PlayerPrefs.GetInt(soundPrefKey, 1);
    if (m == 0) {
      musicToggle.isOn = false;
      MusicManagerObj.SetActive(false);
    } else
      MusicManagerObj.SetActive(true);

    // check if sound should be turned on
    if (s == 0) {
      soundToggle.isOn = false;
      SoundManagerObj.SetActive(false);
    } else
      SoundManagerObj.SetActive(true);

    //load cars
    isLockedCar[ 0 ] = PlayerPrefs.GetInt("Car0", 1);
    isLockedCar[ 1 ] = PlayerPrefs.GetInt("Car1", 0);
    isLockedCar[ 2 ] = PlayerPrefs.GetInt("Car2", 0);
    isLockedCar[ 3 ] = PlayerPrefs.GetInt("Car3", 0);
    isLockedCar[ 4 ] = PlayerPrefs.GetInt("Car4", 0);
    // check if series should be availible
    int maxSeries = PlayerPrefs.GetInt(currentSeriesKey, 1);
    for (int i = 0; i < maxSeries; i++)
      seriesLocks[ i ].gameObject.GetComponent<Button>().interactable = true;
    //check if race should be availible
    int maxRace = PlayerPrefs.GetInt(currentRaceKey, 1);
    // Hides the lock overlay on the first maxRace races; the count must not exceed
    // raceLocks.Length.
    for (int i = 0; i < maxRace; i++)
      raceLocks[ i ].gameObject.SetActive(false);

    // upgrade values
    EngineVal = PlayerPrefs.GetInt(engineIncKey, 0);
    TransmissionVal = PlayerPrefs.GetInt(transmissionIncKey, 0);
    TiresVal = PlayerPrefs.GetInt(tiresIncKey, 0);
    // upgrade values levels

    EngineLevel = PlayerPrefs.GetInt(engineLevelKey, 0);
    TransmissionLevel = PlayerPrefs.GetInt(transmissionLevelKey, 0);
    TiresLevel = PlayerPrefs.GetInt(tireLevelKey, 0);
    // Set upgrade sliders
    engineSlider.value = EngineLevel;
    gearSlider.value = TransmissionLevel;
    tireSlider.value = TiresLevel;

    // Initial setup for upgrading parts to tires;
    selectPart = 1;
    // Starts with tires selected, so the price text holds a number or "Full" before any funds
    // check parses it.
    CarPartLevelTxt.text = "Level " + TiresLevel + "/3";
    if (TiresLevel < 3)
      CarPartPrice.text = string.Empty + TiresPrices[ TiresLevel ];
    else
      CarPartPrice.text = "Full";

    //load car selection and other values
    CurrentSelectedCar = selectedCar = PlayerPrefs.GetInt(selectedCarKey, 0);
    playerMoney = PlayerPrefs.GetInt(playerMoneyKey, 0);
    PlayerMoneyTxt.text = PlayerMoneyUpgradeMenu.text = "$" + playerMoney;
    Cars[ selectedCar ].SetActive(true);
    MenuCamAnimComp = CameraObj.GetComponent<Animation>();
  }

  // Update is called once per frame

  void Update ()
    {
        // Escape, which is also the Android back key, quits the application.
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    public void HideBanner()
    {
        AdmobAd.Instance().HideBannerAd();
    }
    public void ShowBanner()
    {
        AdmobAd.Instance().ShowBannerAd();
    }

  /// <summary>
  /// Saves the toggle state as 1 or 0 so Awake can restore it, and switches the music manager to
  /// match.
  /// </summary>
  public void MusicToggle()
  { 
    if (musicToggle.isOn)
    {
      PlayerPrefs.SetInt(musicPrefKey, 1);
      MusicManagerObj.SetActive(true);
    }
    else
    {
      PlayerPrefs.SetInt(musicPrefKey, 0);
      MusicManagerObj.SetActive(false);
    }
  }

  /// <summary>
  /// Same as MusicToggle, for the sound manager and soundPrefKey.
  /// </summary>
  public void SoundToggle()
  {
    if (soundToggle.isOn)
    {
      PlayerPrefs.SetInt(soundPrefKey, 1);
      SoundManagerObj.SetActive(true);
    }
    else
    {
      PlayerPrefs.SetInt(soundPrefKey, 0);
      SoundManagerObj.SetActive(false);
    }
  }

  public void NewGame()
  {
    // Loads scene build index 1.
    Application.LoadLevel(1);
  }

  /// <summary>
  /// The panel passed in is the one shown; the CareerPanel field is not used here.
  /// </summary>
  public void CareerBtn(GameObject CareerPanel)
  {
    CurrentPanel = 2;
    MenuCamAnimComp.clip = CareerCamAnim;
    MenuCamAnimComp.Play();
    CareerPanel.SetActive(true);
  }

  public void SelectCarMenuBtn(GameObject CarSelectPanel)
  {
    // Marks the car select sub-panel as open, so BackBtn returns to the career panel and drops any
    // unconfirmed browsing.
    CurrentSubPanel = 1;
    MenuCamAnimComp.clip = CarSelectCamAnim;
    MenuCamAnimComp.Play();
    CarName.sprite = carNames[ CurrentSelectedCar ];
    CarSelectPanel.SetActive(true);

    CareerPanel.SetActive(false);
    ExitPanel.SetActive(false);
    TitlePanel.SetActive(false);

    CarName.sprite = carNames[ CurrentSelectedCar ];
    CarPriceTxt.text = "$" + carPrices[ CurrentSelectedCar ];
    SelectCarBtn.SetActive(true);
    BuyCarBtn.SetActive(false);
    InsufficientFundsBtnCarSelect.SetActive(false);
    LockedImage.gameObject.SetActive(false);
    // Both arrows are enabled and then the one at an end of the list is disabled. With 5 cars and
    // selectedCar 4, next is disabled.
    nextCarBtn.gameObject.GetComponent<Button>().interactable = true;
    prevCarBtn.gameObject.GetComponent<Button>().interactable = true;
    if (selectedCar + 1 == Cars.Length)
      nextCarBtn.gameObject.GetComponent<Button>().interactable = false;
    if (selectedCar == 0)
      prevCarBtn.gameObject.GetComponent<Button>().interactable = false;
    else {
      CarName.sprite = carNames[ CurrentSelectedCar ];
      CarPriceTxt.text = "$" + carPrices[ CurrentSelectedCar ];
      SelectCarBtn.SetActive(true);
      BuyCarBtn.SetActive(false);
      LockedImage.gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// Steps the shown car one place right and re-enables the previous arrow; at the last index it
  /// only disables the next arrow. An owned car shows the select button, while an unowned one shows
  /// its price, the lock image and either the buy button or the insufficient funds button.
  /// </summary>
  public void NextCarBtn()
  {
    prevCarBtn.gameObject.GetComponent<Button>().interactable = true;
    if (selectedCar + 1 == Cars.Length)
      nextCarBtn.gameObject.GetComponent<Button>().interactable = false;
    else {
      nextCarBtn.gameObject.GetComponent<Button>().interactable = true;
      Cars[ selectedCar ].SetActive(false);
      Cars[ selectedCar + 1 ].SetActive(true);
      selectedCar++;
      CarName.sprite = carNames[ selectedCar ];
      if (isLockedCar[ selectedCar ] == 1) {
        SelectCarBtn.SetActive(true);
        BuyCarBtn.SetActive(false);
        InsufficientFundsBtnCarSelect.SetActive(false);
        LockedImage.gameObject.SetActive(false);
      } else if (isLockedCar[ selectedCar ] == 0) {
        SelectCarBtn.SetActive(false);
        // With 15000 money, car 1 at 10000 shows the buy button, while car 2 at 20000 shows the
        // insufficient funds button.
        if (playerMoney >= carPrices[ selectedCar ])
        {
          BuyCarBtn.SetActive(true);
          InsufficientFundsBtnCarSelect.SetActive(false);
        } else {
          InsufficientFundsBtnCarSelect.SetActive(true);
          BuyCarBtn.SetActive(false);
        }
        LockedImage.gameObject.SetActive(true);
        CarPriceTxt.text = "$" + carPrices[ selectedCar ];
      }
    }
  }

  /// <summary>
  /// Mirror of NextCarBtn, stepping left; at index 0 it only disables the previous arrow.
  /// </summary>
  public void PrevCarBtn()
  {
    nextCarBtn.gameObject.GetComponent<Button>().interactable = true;
    if (selectedCar == 0)
      prevCarBtn.gameObject.GetComponent<Button>().interactable = false;
    else {
      prevCarBtn.gameObject.GetComponent<Button>().interactable = true;
      Cars[ selectedCar ].SetActive(false);
      Cars[ selectedCar - 1 ].SetActive(true);
      selectedCar--;
      CarName.sprite = carNames[ selectedCar ];
      if (isLockedCar[ selectedCar ] == 1) {
        SelectCarBtn.SetActive(true);
        BuyCarBtn.SetActive(false);
        InsufficientFundsBtnCarSelect.SetActive(false);
        LockedImage.gameObject.SetActive(false);
      } else if (isLockedCar[ selectedCar ] == 0) {
        SelectCarBtn.SetActive(false);
        if (playerMoney >= carPrices[ selectedCar ])
        {
          BuyCarBtn.SetActive(true);
          InsufficientFundsBtnCarSelect.SetActive(false);
        } else {
          InsufficientFundsBtnCarSelect.SetActive(true);
          BuyCarBtn.SetActive(false);
        }
        LockedImage.gameObject.SetActive(true);
        CarPriceTxt.text = "$" + carPrices[ selectedCar ];
      }
    }
  }

  /// <summary>
  /// Confirms the browsed car and saves it, so a later BackBtn keeps this car shown.
  /// </summary>
  public void ChooseCarBtn()
  {
    CurrentSelectedCar = selectedCar;
    Cars[ CurrentSelectedCar ].SetActive(true);
    SelectCarBtn.SetActive(false);
    PlayerPrefs.SetInt(selectedCarKey, CurrentSelectedCar);
  }

  /// <summary>
  /// Checks the money again before buying. The owned flag is saved under "Car" plus the index, the
  /// key Awake reads, and the bought car also becomes the saved selection.
  /// </summary>
  public void BuyBtn()
  { // checks if money is enought to buy
    if (playerMoney >= carPrices[ selectedCar ]) {
      BuyCarBtn.SetActive(false);
      LockedImage.gameObject.SetActive(false);
      isLockedCar[ selectedCar ] = 1;
      PlayerPrefs.SetInt("Car" + selectedCar, 1);
      CurrentSelectedCar = selectedCar;
      PlayerPrefs.SetInt(selectedCarKey, selectedCar);
      // With 15000 money, buying car 1 at 10000 leaves 5000, which is saved and shown on both
      // money labels.
      playerMoney -= carPrices[selectedCar];
      PlayerPrefs.SetInt(playerMoneyKey, playerMoney);
      PlayerMoneyTxt.text = PlayerMoneyUpgradeMenu.text = "$" + playerMoney;
    }
  }

  /// <summary>
  /// CheckFunds uses whichever part price text was set last, which is tires after Awake.
  /// </summary>
  public void UpgradeMenuBtn(GameObject upgradePanel)
  {
    upgradePanel.SetActive(true);
    CheckFunds();
  }

  /// <summary>
  /// Selects tires as part 1 and shows the price for the current level. At level 3 it shows "Full",
  /// which UpgradePart and CheckFunds treat as nothing left to buy.
  /// </summary>
  public void TireBtn()
  {
    selectPart = 1;
    CarPartLevelTxt.text = "Level " + TiresLevel + "/3";
    if (TiresLevel < 3)
      CarPartPrice.text = string.Empty + TiresPrices[ TiresLevel ];
    else
      CarPartPrice.text = "Full";
    CheckFunds();
  }

  /// <summary>
  /// Same as TireBtn for the gearbox, part 2, using GearPrices.
  /// </summary>
  public void GearBtn()
  {
    selectPart = 2;
    CarPartLevelTxt.text = "Level " + TransmissionLevel + "/3";
    if (TransmissionLevel < 3) {
      CarPartPrice.text = string.Empty + GearPrices[ TransmissionLevel ];
    } else
      CarPartPrice.text = "Full";
    CheckFunds();
  }

  /// <summary>
  /// Same as TireBtn for the engine, part 3, using EnginePrices.
  /// </summary>
  public void EngineBtn()
  {
    selectPart = 3;
    CarPartLevelTxt.text = "Level " + EngineLevel + "/3";
    if (EngineLevel < 3)
      CarPartPrice.text = string.Empty + EnginePrices[ EngineLevel ];
    else
      CarPartPrice.text = "Full";
    CheckFunds();
  }

  /// <summary>
  /// The cost is the number parsed from the price text, so nothing happens when it reads "Full" or
  /// is more than the money.
  /// </summary>
  public void UpgradePart()
  {
    if (CarPartPrice.text != "Full" && playerMoney >= System.Convert.ToInt32(CarPartPrice.text)) {
      // tire upgrade
      if (selectPart == 1) {
        // At tire level 1 this adds TiresValues[1] = 1 to the saved increment. The saved level
        // becomes 2, it is read back into TiresLevel, and the next price becomes TiresPrices[2] =
        // 3200.
        PlayerPrefs.SetInt(tiresIncKey, TiresValues[ TiresLevel ] + PlayerPrefs.GetInt(tiresIncKey, 0));
        PlayerPrefs.SetInt(tireLevelKey, TiresLevel + 1);
        TiresLevel = PlayerPrefs.GetInt(tireLevelKey, 0);

        tireSlider.value = TiresLevel;
        CarPartLevelTxt.text = "Level " + TiresLevel + "/3";

        // The money is saved before the price text is replaced, because the cost is read from that
        // text.
        PlayerPrefs.SetInt(playerMoneyKey, playerMoney - System.Convert.ToInt32(CarPartPrice.text));


        if (TiresLevel < 3)
          CarPartPrice.text = string.Empty + TiresPrices[ TiresLevel ];
        else
          CarPartPrice.text = "Full";
      }
      //gear upgrade
      if (selectPart == 2) {
        // Same steps as the tire branch, using GearValues and the transmission keys.
        PlayerPrefs.SetInt(transmissionIncKey, GearValues[ TransmissionLevel ] + PlayerPrefs.GetInt(transmissionIncKey, 0));
        PlayerPrefs.SetInt(transmissionLevelKey, TransmissionLevel + 1);
        TransmissionLevel = PlayerPrefs.GetInt(transmissionLevelKey, 0);

        gearSlider.value = TransmissionLevel;
        CarPartLevelTxt.text = "Level " + TransmissionLevel + "/3";


        PlayerPrefs.SetInt(playerMoneyKey, playerMoney - System.Convert.ToInt32(CarPartPrice.text));


        if (TransmissionLevel < 3)
          CarPartPrice.text = string.Empty + GearPrices[ TransmissionLevel ];
        else
          CarPartPrice.text = "Full";
      }
      // engine upgrade
      if (selectPart == 3) {
        // Same steps as the tire branch, using EngineValues and the engine keys.
        PlayerPrefs.SetInt(engineIncKey, EngineValues[ EngineLevel ] + PlayerPrefs.GetInt(engineIncKey, 0));
        print(PlayerPrefs.GetInt(engineIncKey, 0));
        PlayerPrefs.SetInt(engineLevelKey, EngineLevel + 1);
        EngineLevel = PlayerPrefs.GetInt(engineLevelKey, 0);

        engineSlider.value = EngineLevel;
        CarPartLevelTxt.text = "Level " + EngineLevel + "/3";


        PlayerPrefs.SetInt(playerMoneyKey, playerMoney - System.Convert.ToInt32(CarPartPrice.text));


        if (EngineLevel < 3)
          CarPartPrice.text = string.Empty + EnginePrices[ EngineLevel ];
        else
          CarPartPrice.text = "Full";
      }

      CheckFunds();
      // The deduction reaches playerMoney only through this reload from PlayerPrefs.
      playerMoney = PlayerPrefs.GetInt(playerMoneyKey, 0);
      PlayerMoneyTxt.text = PlayerMoneyUpgradeMenu.text = "$" + playerMoney;
    }
  }

  /// <summary>
  /// Compares the parsed price text with playerMoney to show or hide the insufficient funds notice
  /// and enable the upgrade button; with "Full" neither is changed.
  /// </summary>
  public void CheckFunds()
  {
    if (CarPartPrice.text != "Full") {

      if (System.Convert.ToInt32(CarPartPrice.text) > playerMoney) {
        InsufficientFundsBtnUpgrade.SetActive(true);
        UpgradePartBtn.GetComponent<Button>().interactable = false;
      } else {
        InsufficientFundsBtnUpgrade.SetActive(false);
        UpgradePartBtn.GetComponent<Button>().interactable = true;
      }
    }
  }

  /// <summary>
  /// Stores the race number from the button, 1 to 9, for RaceStart.
  /// </summary>
  public void RaceSelectBtn(int selectdRace)
  {
    selectedRace = selectdRace;
  }

  /// <summary>
  /// Shows the interstitial, loads the next one and hides the banner. RaceStart then runs after 1.5
  /// seconds through Invoke by name, so renaming RaceStart stops it from being called.
  /// </summary>
  public void RaceBtn()
  {
        AdmobAd.Instance().ShowInterstitialAd();
        AdmobAd.Instance().LoadInterstitialAd(true);
        AdmobAd.Instance().HideBannerAd();
        Invoke("RaceStart", 1.5f);
  }
    void RaceStart()
    {
        // Races map to scene (race - 1) % 3 + 1, so race 5 loads scene 2. A number outside 1 to 9
        // loads no scene, but it is still saved.
        if (selectedRace == 1 || selectedRace == 4 || selectedRace == 7) {
      Application.LoadLevel(1);
    }
    if (selectedRace == 2 || selectedRace == 5 || selectedRace == 8) {
      Application.LoadLevel(2);
    }
    if (selectedRace == 3 || selectedRace == 6 || selectedRace == 9) {
      Application.LoadLevel(3);
    }
    PlayerPrefs.SetInt(thisRaceKey, selectedRace);
  }

  public void SeriesMainBtn(GameObject SeriesMainPanel)
  {
    CurrentPanel = 3;
    MenuCamAnimComp.clip = SeriesCamAnim;
    MenuCamAnimComp.Play();
    SeriesMainPanel.SetActive(true);
  }

  public void Home()
  {
    Application.LoadLevel(0);
  }
  /// <summary>
  /// From career, sub-panel 0 returns to the main menu and sub-panel 1 returns from car select to
  /// career. From series it returns to career. The second check is not an else, but the career
  /// branch sets CurrentPanel only to 1 or 2, so both branches never run in one call.
  /// </summary>
  public void BackBtn()
  {
    if (CurrentPanel == 2) {
      Debug.Log("in panel 2");
      if (CurrentSubPanel == 0) {
        CurrentPanel = 1;
        MenuCamAnimComp.clip = MenuInCamAnim;
        MenuCamAnimComp.Play();
        CareerPanel.SetActive(false);
        MainMenuPanel.SetActive(true);
        ExitPanel.SetActive(true);
        backBtn.SetActive(false);
      } else if (CurrentSubPanel == 1) {
        // Drops the browsed car and shows the confirmed one again; browsing to car 3 with car 0
        // confirmed shows car 0 again.
        Cars[ selectedCar ].SetActive(false);
        Cars[ CurrentSelectedCar ].SetActive(true);
        selectedCar = CurrentSelectedCar;
        CurrentSubPanel = 0;
        CurrentPanel = 2;
        MenuCamAnimComp.clip = CareerCamAnim;
        MenuCamAnimComp.Play();
        TitlePanel.SetActive(true);
        CareerPanel.SetActive(true);
        CarSelectPanel.SetActive(false);
      }
    }
    if (CurrentPanel == 3) {
      CurrentPanel = 2;
      MenuCamAnimComp.clip = CareerCamAnim;
      MenuCamAnimComp.Play();
      SeriesPanel.SetActive(false);
      CareerPanel.SetActive(true);
    }
  }

  /// <summary>
  /// Plays the AudioSource on the given object.
  /// </summary>
  public void PlayAudio(GameObject audioObj)
  {
    audioObj.GetComponent<AudioSource>().Play();
  }

  /// <summary>
  /// Opens the store page, then loads scene build index 15.
  /// </summary>
  public void PanelHideRateUs(GameObject obj)
  {
    Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.spaceshuttle");
    Application.LoadLevel(15);
  }
  public void PanelShow(GameObject panel)
  {
    panel.SetActive(true);
  }
  public void PanelHide(GameObject panel)
  {
    panel.SetActive(false);
  }

  /// <summary>
  /// Reloads the current scene by its build index.
  /// </summary>
  public void PanelAdsHide()
  {
    Application.LoadLevel(Application.loadedLevel);
  }

  public void showGame()
  {
    Application.LoadLevel(Application.loadedLevel);
  }

  /// <summary>
  /// Loads the scene after the current one in build order.
  /// </summary>
  public void NextScene()
  {
    Application.LoadLevel(Application.loadedLevel + 1);
  }

  public void ReplayLevel()
  {
    Application.LoadLevel(Application.loadedLevel);
  }

  /// <summary>
  /// Must be started with StartCoroutine. It plays this object's AudioSource, waits 5 seconds, then
  /// reloads the current scene.
  /// </summary>
  IEnumerator playSoundThenLoad()
  {
    GetComponent<AudioSource>().Play();
    yield return new WaitForSeconds(5);
    Application.LoadLevel(Application.loadedLevel);
  }

  /// <summary>
  /// Opens the game's store page in the external browser or store app.
  /// </summary>
  public void RateUs()
  {
    Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.dragracing");
  }

  public void LoadLevel(int level)
  {
    Application.LoadLevel(level);
  }
  public void LoadLevel(string levelName)
  {
    Application.LoadLevel(levelName);
  }
  /// <summary>
  /// Loads the saved level index, or scene 1 when none has been saved.
  /// </summary>
  public void ContinueGame()
  {
    Application.LoadLevel(PlayerPrefs.GetInt(currentLevelKey, 1));
  }

  public void Quit()
  {
    Application.Quit();
  }

  /// <summary>
  /// Opens the developer's store listing.
  /// </summary>
  public void MoreGames()
  {
    Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
  }
}
