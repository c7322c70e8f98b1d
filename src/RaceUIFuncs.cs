using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RaceUIFuncs : MonoBehaviour {
	
	public Text raceWinMoney; 
	int thisRace=1; 
	public Text infoTxt;
	
	void Start () 
	{
		if(GoogleAnalytics.instance)
		{
			GoogleAnalytics.instance.LogScreen("In Race");
		}
        int Music = 1;
        int Sound = 1;
        int Info = 1;

        // Missing keys default to 1, meaning enabled on first run.
        Music = PlayerPrefs.GetInt(UIFunctions.musicPrefKey, 1);
        Sound = PlayerPrefs.GetInt(UIFunctions.soundPrefKey, 1);
        Info = PlayerPrefs.GetInt(UIFunctions.infoKey,1);
        
        if (Sound == 0)/*if sound is disabled*/
        {
            GameObject.FindGameObjectWithTag("Sound").SetActive(false);/*disable the sound button text.. null button means sound enabled by default*/
         }
        if (Music == 0)/*if music disabled*/
        {
            GameObject.FindGameObjectWithTag("Music").SetActive(false);/*disable the music button text..null button means music enabled by default*/
        }
        // Info above 1 means the game was played before, so the help text is hidden.
        if (Info > 1)/*not first time playing*/
        {
			infoTxt.gameObject.SetActive(false);
		}
		
		thisRace = PlayerPrefs.GetInt(UIFunctions.thisRaceKey, 1);
		
	}

	void Update () 
	{
		if(SimpleCarController.raceOver)
		{
			infoTxt.gameObject.SetActive(false);
			if(SimpleCarController.raceResult)
			{
				// thisRace is 1-based, so it is shifted to index the prize table; a value below 1
				// or past the table throws.
				raceWinMoney.text = "PRIZE: $"+UIFunctions.raceWinMoney[thisRace-1]; 
			}
		}
		
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// As in GoToMenu: a paused or finished race leaves timeScale at 0, which would stop the
			// menu's RaceStart invoke.
			AudioListener.volume = 1;
			Time.timeScale = 1;
            Application.LoadLevel(0);
		}
	}
	
	
	//paused
	public void PauseGame(GameObject PausePanel) 
	{
		infoTxt.gameObject.SetActive(false);
		AudioListener.volume = 0;//turn down sound
        	Time.timeScale = 0; //*MAKE IMPORTANT NOTE: On slowmo restarts, the game sets time scale to 0 inadvertently setting back to previous setting.. must maintain timescale =1 for restarts etc
		PausePanel.SetActive(true); //activate the panel
	}

	//volume up
	public void AudioVolume()
	{
    	// AudioListener.volume uses a 0 to 1 range, so a single step takes it from muted to full.
    	AudioListener.volume = AudioListener.volume + 1; //turn up sound
	}
	
	//back to paused game
	public void ResumeGame(GameObject PausePanel) 
	{
		// The next interstitial is loaded right after showing, so one is ready for the following
		// press.
		AdmobAd.Instance().ShowInterstitialAd();
		AdmobAd.Instance().LoadInterstitialAd(true);
		AudioListener.volume = 1;
		PausePanel.SetActive(false);
		Time.timeScale = 1; //must play with slowmo stuff..this sets it back to normal
	}

	//restart game
	public void RestartGame() 
	{
		AdmobAd.Instance().ShowInterstitialAd();
		AdmobAd.Instance().LoadInterstitialAd(true);
		AudioListener.volume = 1;//must play with slowmo stuff..this sets it back to normal
		// Resetting timeScale before loading matters because it carries over between scenes, and a
		// paused scale would freeze the new scene.
		Time.timeScale = 1;  //back to normal
		Application.LoadLevel(Application.loadedLevel);
	}

	//back to main menu
	public void GoToMenu() 
	{
		AdmobAd.Instance().ShowInterstitialAd();
		AdmobAd.Instance().LoadInterstitialAd(true);
		AudioListener.volume = 1;//must play with slowmo stuff..this sets it back to normal
		Time.timeScale = 1;  //back to normal
		Application.LoadLevel(0);
	}
}
