/*
 * Drives the player's car in a straight race along z. After a timed countdown, FixedUpdate sets
 * the Rigidbody's forward velocity by interpolating from the current gear's start speed to its
 * target, and GearUp shifts. gearVisual turns an indicator green when the target is reached, and
 * gearTimeOut turns it red a second later. Totalled ends the race two seconds after that if the
 * speed is still held. Each shift's grade sets the new gear's start speed and lerp rate. The
 * FinishLine trigger compares z with the AI car, saves progress and freezes time behind a result
 * panel, and static flags share race state with other scripts.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

public class SimpleCarController : MonoBehaviour
{


  
   


    public List<AxleInfo> axleInfos; // the information about each individual axle

    public float maxMotorTorque; // maximum torque the motor can apply to wheel

    public float maxSteeringAngle; // maximum steer angle the wheel can have

    /// <summary>
    /// Static, so it outlives scene loads; Reset clears it in Awake. It is set true only on a won
    /// finish and is read by SoundManager and TimeScaleZero.
    /// </summary>
    public static bool raceResult = false;

    public WheelCollider wheel;
    bool steered;

    public AnimationClip[] gearCamAnims;

    /// <summary>
    /// Gear n runs from gearSpeeds[n-1] to gearSpeeds[n]. Awake points this static at this
    /// instance's gearSpeedsDefault array and offsets it, so GearUp's rewrites land in that same
    /// array.
    /// </summary>
    public static float[] gearSpeeds = new float[] { 0f, 14f, 34f, 48f, 70f, 85f, 95f };

    float steering;
    float CarSpeed;
    int currentGear = 1;

    Rigidbody rb;
    Animation carBodyAnimComp;
    Animation carAnimComp;

    float tParam;
    float steerTParam;
    public static float greenLightDuration = 1f;
    public static float wheelRotationSpeed = 0f;
    public static bool raceOver = false;
    public static bool started = false;

    public GameObject carBody;
    public GameObject Cam;
    public GameObject gearNOS;
    public GameObject EntireCar;
    public GameObject gearVisualImg;
    public GameObject camTotalledPos;
    public GameObject countDownText;

    public GameObject raceWinCam;
    public GameObject raceLoseCam;

    public GameObject raceWinPanel;
    public GameObject raceLostPanel;
    public GameObject CarCanvas;

    public AnimationClip[] carLaneAnims;
    public AnimationClip[] carBodyAnims;


    public bool left = false;
    public bool right = false;

    public bool gearGreen = false;
    public bool gearRed = false;
    public bool totalled = false;
    int countDown = 0;
    public bool canGear = false;


    private float[] gearSpeedsDefault = new float[] { 0f, 14f, 34f, 48f, 70f, 85f, 95f };
    /// <summary>
    /// Rates indexed by the gear being left. A perfect shift out of gear 1 gives 0.35, minus the
    /// common 0.05 cut, which is 0.3, so tParam reaches 1 after about 3.3 s.
    /// </summary>
    private float[] gearSpeedLerps = new float[] { 0.4f, 0.35f, 0.3f, 0.25f, 0.2f, 0.15f, 0.1f };

    /// <summary>
    /// Starting engine pitch per gear, indexed currentGear - 1 while driving and currentGear while
    /// totalled.
    /// </summary>
    private float[] gearPitch = new float[] { 0.5f, 0.9f, 1.2f, 1.4f, 1.6f, 1.8f, 1.9f };

    /// <summary>
    /// Extra speed for a perfect shift out of gear n, granted only when the shift out of gear n - 1
    /// was also perfect; gearPerfect[0] starts true, so a perfect first shift qualifies.
    /// </summary>
    private float[] gearPerfectBoost = new float[] { 0, 8, 6, 4, 3, 2, 1 };
    private bool[] gearPerfect = new bool[] {true, false, false, false, false, false };
    private float gearBoostConst = 2;
    private float steerSpeed = 0.4f;



    public Text speedTxt;
    public Text gearTxt;

    private float speedLerp = 0.4f;

    public bool canChnagePitch = true;

    private float steerAnimSpeed = 1f;

    public Color blue;
    public Color red;
    public Color green;


    public AudioSource carEngine;
    public AudioSource gearSound;

    private int EngineVal;
    private int TransmissionVal;
    private int TiresVal;
    private int totalInc;


    void Awake()
    {
      

        // The statics keep the previous race's values, including timeScale 0, so they are restored
        // before anything else runs.
        Reset();
        

        AdmobAd.Instance().HideBannerAd();

       int musicPlay = 1;
       int soundPlay = 1;

        // Missing keys default to 1 and leave both sources active; a stored 0 deactivates one
        // source's object.
        musicPlay = PlayerPrefs.GetInt(UIFunctions.musicPrefKey, 1);
        soundPlay = PlayerPrefs.GetInt(UIFunctions.soundPrefKey, 1);
        if(soundPlay == 0)
        {
            carEngine.gameObject.SetActive(false);
        }
        if(musicPlay == 0)
        {
            gearSound.gameObject.SetActive(false);
        }

        // This shares the array rather than copying it, so the offsets below and later shifts also
        // write into gearSpeedsDefault.
        gearSpeeds = gearSpeedsDefault;

        EngineVal = PlayerPrefs.GetInt(UIFunctions.engineIncKey, 0);
        TransmissionVal = PlayerPrefs.GetInt(UIFunctions.transmissionIncKey, 0);
        TiresVal = PlayerPrefs.GetInt(UIFunctions.tiresIncKey, 0);
        // The upgrade total is added to every target: with a total of 5 the targets become 5, 19,
        // 39, 53, 75, 90, 100.
        totalInc = EngineVal + TransmissionVal + TiresVal;

        for (int i = 0; i < gearSpeeds.Length; i++)
        {
            gearSpeeds[i] = gearSpeeds[i] + totalInc;
        }


    }

    void Start()
    {
        carEngine.pitch = gearPitch[currentGear - 1];

        carBodyAnimComp = carBody.GetComponent<Animation>();
        carAnimComp = EntireCar.GetComponent<Animation>();

        rb = gameObject.GetComponent<Rigidbody>();
        CarSpeed = 0;
        Invoke("CountDown", 0);
    }

    void Reset()
    {

        Time.timeScale = 1f;
        raceResult = false;
        started = false;
        raceOver = false;
        greenLightDuration = 1f;
        wheelRotationSpeed = 0f;
    }




    void Update()
    {

        // Scales forward speed by 2.2369 and rounds it: a speed of 14 gives 31.3 and shows 31.
        speedTxt.text = Mathf.Round((rb.velocity.z) * 2.2369f) + "";


        // Input and the position and rotation locks apply only between GO and the car being
        // totalled.
        if (!totalled && started)
        {
            // lock rotation
            transform.rotation = new Quaternion(0, 0, 0, 1);

            // constrain position
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, 3.92f, 10f), transform.position.y, transform.position.z);

            if (Input.GetKeyDown("g"))
            {
                GearUp();
            }

            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                steerRight();

            }
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                steerLeft();

            }




            // steering is not read anywhere, so releasing a key only resets this field.
            if (Input.GetKeyUp(KeyCode.RightArrow) || (Input.GetKeyUp(KeyCode.LeftArrow)))
            {
                steering = 0;

            }
        }
        // rotate wheels
        wheelRotationSpeed = -rb.velocity.z;
    }

    /// <summary>
    /// Reschedules itself to show 3, 2 and 1 at 1.2 s steps and GO! at 3.6 s. At GO it enables
    /// driving and shifting and resets the counter, and the gear indicator appears 1.2 s later.
    /// </summary>
    void CountDown()
    {
        countDown += 1;
        if (countDown == 1)
        {
            countDownText.GetComponent<Text>().text = "3";
            countDownText.GetComponent<Animation>().Play();
            Invoke("CountDown", 1.2f);
        }
        else if (countDown == 2)
        {
            countDownText.GetComponent<Text>().text = "2";
            countDownText.GetComponent<Animation>().Play();
            Invoke("CountDown", 1.2f);
        }
        else if (countDown == 3)
        {
            countDownText.GetComponent<Text>().text = "1";
            countDownText.GetComponent<Animation>().Play();
            Invoke("CountDown", 1.2f);
        }
        else if (countDown == 4)
        {
            countDownText.GetComponent<Text>().text = "GO!";
            countDownText.GetComponent<Animation>().Play();

            countDown = 0;
            Invoke("GearVisualActive", 1.2f);
            started = true;
            canGear = true;
        }
    }

    /// <summary>
    /// Hides the shift grade text and shows the indicator in blue, its colour before gearVisual
    /// turns it green.
    /// </summary>
    void GearVisualActive()
    {
        Image visualImg = gearVisualImg.GetComponent<Image>();
        visualImg.color = blue;


        gearTxt.gameObject.SetActive(false);
        gearVisualImg.SetActive(true);
    }

    /// <summary>
    /// The guard stops a repeated key from replaying the lane animation, and clearing the opposite
    /// flag lets the car move back.
    /// </summary>
    public void steerLeft()
    {
        if (!left)
        {
            left = true;
            right = false;
            carAnimComp.clip = carLaneAnims[1];
            carAnimComp.Play();
            carBodyAnimComp.clip = carBodyAnims[2];
            carBodyAnimComp.Play();
        }
    }

    public void steerRight()
    {
        if (!right)
        {
            right = true;
            left = false;
            carAnimComp.clip = carLaneAnims[0];
            carAnimComp.Play();
            carBodyAnimComp.clip = carBodyAnims[1];
            carBodyAnimComp.Play();
        }
    }

    /// <summary>
    /// Below the target speed the shift is early, on the red light it is late, and otherwise it is
    /// perfect. The grade sets the old gear's target, which becomes the new gear's start speed
    /// after currentGear += 1. It also sets the lerp rate, which then takes a further 0.05 cut.
    /// </summary>
    public void GearUp()
    {
        if (!totalled && started && canGear)
        {
            gearTxt.gameObject.SetActive(true);
            Invoke("GearVisualActive", 1f);
            gearSound.Play();
            Invoke("CanChangePitchNow", 0.3f);
            gearVisualImg.SetActive(false);
            if (Mathf.Round(rb.velocity.z) < gearSpeeds[currentGear])
            {
               
                gearTxt.text = "Early Shift";
                gearTxt.color = blue;

                // The next gear starts from the current speed, with a 0.06 slower rate before the
                // common cut.
                gearSpeeds[currentGear] = rb.velocity.z;
                speedLerp = gearSpeedLerps[currentGear] - 0.06f;

            }
            else if (gearRed)
            {
             
                // A late shift starts the next gear 3 below the current speed.
                gearSpeeds[currentGear] = rb.velocity.z - 3;
                speedLerp = gearSpeedLerps[currentGear] - 0.07f;

                gearTxt.text = "Late Shift";
                gearTxt.color = red;
            }
            else
            {

                // Example: a perfect shift out of gear 1 at 14 finds gearPerfect[0] true, so boost
                // is 2 + 8 = 10 and gear 2 starts at 24.
                gearPerfect[currentGear] = true;
                float boost = 0;
                if (gearPerfect[currentGear - 1])
                {
                    boost = (gearBoostConst + gearPerfectBoost[currentGear]);

                }else
                {
                    boost = (gearBoostConst);
                }
                
                gearSpeeds[currentGear] = rb.velocity.z + boost;

                gearTxt.text = "Perfect Shift";
                gearTxt.color = green;

                speedLerp = gearSpeedLerps[currentGear];

            }
            gearRed = false;
            gearGreen = false;
            currentGear += 1;
            Animation camAnimComp = Cam.GetComponent<Animation>();
            // Reaching gear 2 or 3 plays a camera animation, and reaching gear 6 disables further
            // shifts.
            if (currentGear == 2)
            {
                camAnimComp.clip = gearCamAnims[0];
                camAnimComp.Play();

            }
            else if (currentGear == 3)
            {
                camAnimComp.clip = gearCamAnims[1];
                camAnimComp.Play();
            }
            if (currentGear == 6)
            {
                canGear = false;
            }
            gearNOS.SetActive(true);
           

            speedLerp -= 0.05f;
            // Restarts interpolation for the new gear from its start speed.
            tParam = 0;

            carBodyAnimComp.clip = carBodyAnims[0];
            carBodyAnimComp.Play();

            Invoke("ResetNOS", 0.2f);
        }
    }

    void CanChangePitchNow()
    {
        canChnagePitch = true;
    }

    void ResetNOS()
    {

        gearNOS.SetActive(false);
    }

    void setFalse()
    {
        if (right)
        {
            left = false;

        }
        if (left)
        {
            right = false;
        }
    }


    /// <summary>
    /// Here Time.deltaTime returns the fixed step, so tParam grows by speedLerp per simulated
    /// second. Setting velocity directly also zeroes x and y.
    /// </summary>
    public void FixedUpdate()
    {

        if (!totalled && started)
        {

            // Once tParam reaches 1 or the speed reaches the target, speed is pinned to the target
            // and the indicator check runs every step; in gear 6 neither happens.
            if (tParam < 1 && rb.velocity.z < gearSpeeds[currentGear])
            {

                tParam += (Time.deltaTime) * (speedLerp);
                rb.velocity = new Vector3(0f, 0f, Mathf.Lerp(gearSpeeds[currentGear - 1], gearSpeeds[currentGear], tParam));

                if (canChnagePitch)
                {
                    // Gears 1 to 3 rise toward pitch 1.5, and higher gears toward 2.5.
                    if (currentGear < 4)
                    {
                        carEngine.pitch = Mathf.Lerp(gearPitch[currentGear - 1], 1.5f, tParam);
                    }
                    else
                    {
                        carEngine.pitch = Mathf.Lerp(gearPitch[currentGear - 1], 2.5f, tParam);
                    }
                }

            }

            else
            {
                if (currentGear < 6)
                {
                    gearVisual();

                    rb.velocity = new Vector3(0f, 0f, gearSpeeds[currentGear]);
                }

            }
        }
        else
        {
            // Reached only after Totalled. The camera drifts toward camTotalledPos at 1 unit per
            // second while speed and pitch fall to 0 over 2 s at rate 0.5, and then the body
            // animation stops.
            if (started)
            {
                if (tParam < 1)
                {
                    float val = 1f * Time.deltaTime;

                    Cam.transform.position = Vector3.MoveTowards(Cam.transform.position, camTotalledPos.transform.position, val);


                    tParam += (Time.deltaTime) * (0.5f);

                    rb.velocity = new Vector3(0f, 0f, Mathf.Lerp(gearSpeeds[currentGear], 0, tParam));

                    carEngine.pitch = Mathf.Lerp(gearPitch[currentGear], 0, tParam);
                }
                else
                {
                    carBodyAnimComp.Stop();
                }
            }

        }
    }

    /// <summary>
    /// Runs every fixed step while the car is pinned at its target. The gearGreen guard schedules
    /// gearTimeOut once per gear, and GearUp clears the flag.
    /// </summary>
    void gearVisual()
    {

        if (!gearGreen)
        {
            // Because of rounding, a speed of 13.6 counts as a target of 14.
            if (Mathf.Round(rb.velocity.z) == gearSpeeds[currentGear])
            {
                gearGreen = true;
                Image visualImg = gearVisualImg.GetComponent<Image>();
                visualImg.color = green;
                Invoke("gearTimeOut", 1);


            }
        }
    }

    /// <summary>
    /// One second after green, if the car is still at its target, the light turns red. GearUp
    /// treats red as a late shift, and Totalled checks again 2 s later.
    /// </summary>
    void gearTimeOut()
    {
        if (gearGreen)
        {
            if (!gearRed)
            {
                if (Mathf.Round(rb.velocity.z) == gearSpeeds[currentGear])
                {
                    gearRed = true;
                    Image visualImg = gearVisualImg.GetComponent<Image>();
                    visualImg.color = red;
                    Invoke("Totalled", 2);


                }
            }
        }
    }
    /// <summary>
    /// Ends the race as a loss unless a shift cleared gearRed during the 2 s wait. Setting totalled
    /// stops input, shifting and driving, and the lost panel follows 1.5 s later.
    /// </summary>
    void Totalled()
    {
        if (gearRed)
        {
            if (Mathf.Round(rb.velocity.z) == gearSpeeds[currentGear])
            {
                gearTxt.gameObject.SetActive(true);

                gearTxt.text = "Engine Blown";
                gearTxt.color = red;

                carBodyAnimComp.clip = carBodyAnims[3];
                carBodyAnimComp.Play();
                totalled = true;
                tParam = 0;
                manager.isRaceOver = true;
                raceResult = false;
                raceOver = true;


                Invoke("totalledMethod", 1.5f);
                Debug.Log("Totalled");
            }
        }
    }


    void totalledMethod()
    {
        CarCanvas.SetActive(false);
        raceLostPanel.SetActive(true);
        Time.timeScale = 0;
    }

    /// <summary>
    /// The winner is decided by comparing z with the object tagged AI at the moment this car enters
    /// the trigger.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "FinishLine")
        {
            AdmobAd.Instance().ShowBannerAd();

            carEngine.Stop();
            manager.isRaceOver = true;
            if (GameObject.FindGameObjectWithTag("AI").transform.position.z > gameObject.transform.position.z)
            {
                
                Debug.Log("LOST");
                raceResult = false;

                raceLoseCam.SetActive(true);
                
                Cam.SetActive(false);

            }
            else
            {
                raceResult = true;

                // With the music switched off, RaceUIFuncs already deactivated it and it is not found.
                GameObject music = GameObject.FindGameObjectWithTag("Music");
                if (music)
                    music.SetActive(false);

                int thisRaceInt = PlayerPrefs.GetInt(UIFunctions.thisRaceKey, 1);
                // The prize is indexed by race number minus one, so race 1 pays raceWinMoney[0].
                PlayerPrefs.SetInt(UIFunctions.playerMoneyKey, PlayerPrefs.GetInt(UIFunctions.playerMoneyKey, 0) + UIFunctions.raceWinMoney[thisRaceInt - 1]);

                int currentRaceInt = PlayerPrefs.GetInt(UIFunctions.currentRaceKey, 1);
                Debug.Log("Races Won: " + currentRaceInt);
                Debug.Log("This Race: " + thisRaceInt);

                // Progress advances only when the race won is the furthest unlocked one or beyond.
                // Example: winning race 3 with currentRace 3 stores 4, and because the value read
                // before the update is at least 3, it sets series 2.
                if (thisRaceInt >= currentRaceInt)
                {

                    if (thisRaceInt < 9)
                    {
                        PlayerPrefs.SetInt(UIFunctions.currentRaceKey, thisRaceInt + 1);

                    }
                    if (currentRaceInt >= 3)
                    {
                        if (currentRaceInt >= 6)
                        {
                            PlayerPrefs.SetInt(UIFunctions.currentSeriesKey, 3);

                        }
                        else
                        {
                            PlayerPrefs.SetInt(UIFunctions.currentSeriesKey, 2);

                        }
                    }
                }


                raceWinCam.SetActive(true);
              
               
                Cam.SetActive(false);

            }
            raceOver = true;

            // Counts every finish, whether won or lost.
            PlayerPrefs.SetInt(UIFunctions.infoKey, PlayerPrefs.GetInt(UIFunctions.infoKey, 1) + 1);

            CarCanvas.SetActive(false);
            // The delay lets the result camera play before TimeScaleZero shows the panel and stops
            // time.
            Invoke("TimeScaleZero", 1.5f);
        }
    }

    void TimeScaleZero()
    {
        Debug.Log(raceResult);
        raceWinPanel.SetActive(raceResult);
        raceLostPanel.SetActive(!raceResult);
        Time.timeScale = 0;

    }

}

/// <summary>
/// Pairs two wheel colliders with drive and steer flags; Serializable lets the axleInfos list be
/// edited in the Inspector.
/// </summary>
[Serializable]
public class AxleInfo
{
    public WheelCollider leftWheel;
    public WheelCollider rightWheel;
    public bool motor; // is this wheel attached to motor?
    public bool steering; // does this wheel apply steer angle?
}
