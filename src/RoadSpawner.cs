/*
 * Places a pooled road segment a scene-dependent distance ahead of this trigger whenever a RoadHit
 * collider enters it.
 */
using UnityEngine;

public class RoadSpawner : MonoBehaviour {
	
	/// <summary>
	/// This value applies to any scene not named in Awake.
	/// </summary>
	float level1Distance = 241;
	
	void Awake()
	{
		if(Application.loadedLevelName == "Race1")	
			level1Distance = 166;
		if(Application.loadedLevelName == "Race2")	
			level1Distance = 241.5f;
		if(Application.loadedLevelName == "Race3")	
			level1Distance = 166;
	
	}
	
	void OnTriggerEnter(Collider other)
    {
        if (other.tag == "RoadHit")
        {
            //activate a road segment ahead
	        GameObject road = ObjectPoolerScript.current.GetPooledObjectType1();
	        // For example, in Race1 with this trigger at z 500, the segment is placed at z 666.
	        road.transform.position = new Vector3 (0, 0, gameObject.transform.position.z + level1Distance); 
	        road.SetActive(true);
            
		}
    }
}
