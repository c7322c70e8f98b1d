/*
 * Spins this object about its z axis each frame until race end.
 */
using UnityEngine;

public class WheelRotation : MonoBehaviour {

	void Update () {

		if(!SimpleCarController.raceOver){
			gameObject.transform.Rotate(0,0,SimpleCarController.wheelRotationSpeed); // Rotate wheels
		} 
	}
}
