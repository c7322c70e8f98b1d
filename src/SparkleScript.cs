/*
 * Moves the object backward along local z every frame, slower when tagged "used", and deactivates
 * it shortly after enabling.
 */
using UnityEngine;

public class SparkleScript : MonoBehaviour {


	void OnEnable () {		
		Invoke ("Destroy", 0.1f);
	}	


	void Update () {
				
		if (gameObject.tag == "used") {
			transform.Translate (0, 0, -0.1f);
			
		} else {
			transform.Translate (0, 0, -0.8f);
		}
		
		
		
		
	}
	
	/// <summary>
	/// OnEnable invokes this by name; it deactivates the object instead of destroying it.
	/// </summary>
	void Destroy(){		
		gameObject.SetActive (false);
	}



}
