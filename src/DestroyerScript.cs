/*
 * Deactivates the parent of any collider tagged RoadHit that enters this trigger.
 */
using UnityEngine;

public class DestroyerScript : MonoBehaviour {
	
	void OnTriggerEnter(Collider other)
    {
        if (other.tag == "RoadHit")
            other.transform.parent.gameObject.SetActive(false);
    }
}
