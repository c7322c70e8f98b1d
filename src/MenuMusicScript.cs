/*
 * Plays one clip, picked at random from music, at full volume through this object's AudioSource
 * when the object starts.
 */
using UnityEngine;

public class MenuMusicScript : MonoBehaviour {

	public AudioClip[] music;
	
	void Start ()
	{
		// The integer Random.Range excludes its upper bound, so rand is a valid index into music.
		int rand = Random.Range(0,music.Length);
		AudioSource source =  gameObject.GetComponent<AudioSource>();
		source.volume = 1;
		source.clip = music[rand];
		source.Play();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
