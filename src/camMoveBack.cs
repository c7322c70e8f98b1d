/*
 * While the static geared flag is set, eases z from 0 to -1 over 2.5 seconds.
 */
using UnityEngine;

public class camMoveBack : MonoBehaviour {

	public static bool geared = false;
	float tParam = 0;
	float speedLerp = .4f;
	
	void Start () {
	}
	
	void Update () {

		if (geared && tParam < 1) {

			tParam += Time.deltaTime * speedLerp;
			gameObject.transform.position = new Vector3(0,0,Mathf.Lerp(0,-1,tParam));
		} else {
			// Clearing geared makes one trigger run once.
			tParam = 0;
			geared = false;
		}
	}
}
