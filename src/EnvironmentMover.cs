using UnityEngine;

public class EnvironmentMover : MonoBehaviour {

	public GameObject car;
	
	// Update is called once per frame
	void Update () {
		
		// X and Y stay pinned at zero, so the scenery follows only the car's forward progress
		// along Z.
		transform.position = new Vector3(0f,0f, car.transform.position.z);
	}
}
