/*
 * Plays race audio driven by the player controller's static flags. The tire screech fades from
 * full to silent over 2 s once the race starts, and the win sound plays once when a won race ends.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{

    public AudioSource tireScreechAudio;
    public AudioSource raceWinAudio;

    private float tScreechFade = 0;
    private float screechSpeed = 0.5f;

    bool audioGate = true;
    // Use this for initialization
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {
        if (SimpleCarController.started)
        {
            if (tScreechFade < 1)
            {
                tScreechFade += (Time.deltaTime) * (screechSpeed);
                tireScreechAudio.volume = Mathf.Lerp(1f, 0f, tScreechFade);
            }
        }

        if(SimpleCarController.raceOver == true && audioGate == true)
        {
            if(SimpleCarController.raceResult == true)
            {
                PlayOneShot(raceWinAudio);
            }

        }


    }

    /// <summary>
    /// Closing audioGate first keeps Update from restarting the clip on later frames.
    /// </summary>
    private void PlayOneShot(AudioSource sound)
    {

        audioGate = false;
        sound.Play();

    }
}
