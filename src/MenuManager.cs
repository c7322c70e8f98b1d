using UnityEngine;

public class MenuManager : MonoBehaviour {

	public AnimationClip[] MenuCamClips;
	public Animation MenuCam;

	// Use this for initialization
	void Start () {
		if(GoogleAnalytics.instance)
		{
			GoogleAnalytics.instance.LogScreen("Main Menu");
		}
		// Only the first clip is ever assigned, so the array must hold at least one element.
		MenuCam.GetComponent<Animation>().clip = MenuCamClips[0];
		MenuCam.Play();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
