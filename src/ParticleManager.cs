/*
 * Spawns pooled speed particles at random spawn points every 0.2 seconds while the displayed speed
 * is above 90 and the race is not over.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ParticleManager : MonoBehaviour {

	public Text carSpeed;
	public Transform[] particleSpawnPts;
	public static bool speedEffect = false;
	 
	// Update is called once per frame
	void Update () {
	
		// Convert.ToInt32 throws unless carSpeed.text holds an integer.
		if(Convert.ToInt32(carSpeed.text) > 90 && !speedEffect)
		{
			// The flag stays set while speed stays above 90, so only one invoke chain runs.
			speedEffect = true;
			GenerateSpeedParticle();
		}
		else if(Convert.ToInt32(carSpeed.text) <= 90)
			speedEffect = false;
	
	}
	
	void GenerateSpeedParticle()
	{
		if(speedEffect && !manager.isRaceOver)
		{
			int rand = UnityEngine.Random.Range(0,particleSpawnPts.Length);
			// Only one retry is made, so an already used point can still be picked.
			if(particleSpawnPts[rand].tag == "used")
				rand = UnityEngine.Random.Range(0,particleSpawnPts.Length);
			particleSpawnPts[rand].tag = "used";
			GameObject particle = ObjectPoolerScript.current.GetPooledObjectType2();
			Transform childObj = particle.transform;
			// A particle already tagged used keeps its x and y, and only its z moves to the spawn
			// point.
			if(particle.tag == "used")
				childObj.position = new Vector3(childObj.position.x, childObj.position.y, particleSpawnPts[rand].transform.position.z);
			else
			{
				particle.tag = "used";
				childObj.position = particleSpawnPts[rand].transform.position;
			}
			particle.SetActive(true);
			
			// The chain ends once speedEffect is cleared or the race is over.
			Invoke("GenerateSpeedParticle",.2f);
		}
	}
}
