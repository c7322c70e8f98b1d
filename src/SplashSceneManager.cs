/*
 * Plays an intro camera sequence. Start plays the camera's default clip, then PlayNextAnim
 * reschedules itself every 2 s through camAnims 1 and 2. On its third call it plays the wheel spin
 * on all four wheels, camAnims[3] and the car body clip, and stops scheduling. Each call turns the
 * blackout object off first and turns it back on in each of those steps.
 */
using UnityEngine;


public class SplashSceneManager : MonoBehaviour
{
    public AnimationClip[] camAnims;
    public AnimationClip[] carAnims;

    public AnimationClip[] wheelRotation;
    public Animation cameraAnim;
    public Animation carBodyAnim;
    public Animation[] wheels;

    public GameObject BlackOutScreen;

    int animsPlayed = 0;


    void Start()
    {

        // Replaces each assigned Animation with the first one on its own GameObject.
        cameraAnim = cameraAnim.gameObject.GetComponent<Animation>();
        carBodyAnim = carBodyAnim.gameObject.GetComponent<Animation>();

        cameraAnim.Play();
        animsPlayed += 1;
        BlackOutScreen.SetActive(true);
        Invoke("PlayNextAnim", 2f);



    }

        void PlayNextAnim()
    {
        BlackOutScreen.SetActive(false);
        if (animsPlayed == 1)
        {
            BlackOutScreen.SetActive(true);
            cameraAnim.clip = camAnims[1];
            cameraAnim.Play();
            Invoke("PlayNextAnim", 2f);
        }

       else if (animsPlayed == 2)
        {
            BlackOutScreen.SetActive(true);
            cameraAnim.clip = camAnims[2];
            cameraAnim.Play();
            Invoke("PlayNextAnim", 2f);
        }

        else if (animsPlayed == 3)
        {
            BlackOutScreen.SetActive(true);
            wheels[0].clip = wheelRotation[1];
            wheels[1].clip = wheelRotation[1];
            wheels[2].clip = wheelRotation[1];
            wheels[3].clip = wheelRotation[1];

            wheels[0].Play();
            wheels[1].Play();
            wheels[2].Play();
            wheels[3].Play();

            cameraAnim.clip = camAnims[3];
            cameraAnim.Play();

            

            carBodyAnim.Play();
        }
        animsPlayed += 1;


    }
    // Update is called once per frame
    void Update()
    {

    }
}
