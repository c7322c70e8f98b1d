/*
 * Resets race-over and activates the saved car index, defaulting to the first.
 */
using UnityEngine;

public class manager : MonoBehaviour {

	public static bool isRaceOver = false;

	public GameObject[] Cars;

	void Awake () {

		isRaceOver = false;
		Cars[PlayerPrefs.GetInt(UIFunctions.selectedCarKey,0)].SetActive(true);
	}	
}
