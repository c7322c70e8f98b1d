/*
 * Holds a car Transform, a static geared flag and lerp settings.
 */
using UnityEngine;

public class camFollow : MonoBehaviour {

	public Transform car;
	public static bool geared = false;
	float tParam = 0;
	float speedLerp = .4f;

	void Update () {
	}
}
