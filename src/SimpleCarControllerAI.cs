/*
 * Drives the opponent car along z with the same gear model as the player's controller, but shifts
 * automatically. Start scales the targets to the race number in PlayerPrefs, adding upgrade values
 * cumulatively. After a silent 3.6 s countdown, Update calls GearUp whenever speed is within about
 * 2 of the current target, and FixedUpdate interpolates velocity between each gear's start and
 * target. The indicator timers still run without visuals, so a car held at its target through both
 * timers is totalled and coasts to a stop.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleCarControllerAI : MonoBehaviour
{




    public WheelCollider wheel;
    bool steered;

    public AnimationClip[] gearCamAnims;

    int currentGear = 1;


    Rigidbody rb;
    Animation carBodyAnimComp;
    Animation carAnimComp;
    /// <summary>
    /// A per-gear bonus added after the upgrades, so race 1 targets become 0, 17, 36, 49, 71, 86,
    /// 95.
    /// </summary>
    private float[] gearSpeedsIncrement = new float[] { 0f, 3f, 2f, 1f, 1f, 1f, 0f };
    private float[] gearSpeeds = new float[] { 0f, 14f, 34f, 48f, 70f, 85f, 95f };
    private float[] gearSpeedLerps = new float[] { 0.4f, 0.35f, 0.3f, 0.25f, 0.2f, 0.15f, 0.1f };

    float tParam;
    float steerTParam;

    public GameObject carBody;
    public GameObject Cam;
    public GameObject gearNOS;
    public GameObject EntireCar;
    public GameObject gearVisualImg;
    public GameObject camTotalledPos;
    public GameObject countDownText;

    public AnimationClip[] carLaneAnims;
    public AnimationClip[] carBodyAnims;

    public Text speedTxt;
    private float steerSpeed = 0.4f;
    private float speedLerp = 0.4f;
    public bool left = false;
    public bool right = false;

    public bool gearGreen = false;
    public bool gearRed = false;
    public bool totalled = false;
    public bool started = false;

    public bool gearUpEntered = false;
    int countDown = 0;
    public bool canGear = true;

    private float steerAnimSpeed = 1f;
 

    public string carAI = "Easy";

    /// <summary>
    /// Each later race adds one more upgrade step. Race 3 adds TiresValues[0], GearValues[0] and
    /// EngineValues[0] to every gear, and race 9 or above adds all nine values.
    /// </summary>
    void Start()
    {
        int thisRaceInt = PlayerPrefs.GetInt(UIFunctions.thisRaceKey, 1);

        for (int i = 0; i < gearSpeeds.Length; i++)
        {

            if (thisRaceInt > 1)
            {
                gearSpeeds[i] = gearSpeeds[i] + UIFunctions.TiresValues[0];
                gearSpeeds[i] = gearSpeeds[i] + UIFunctions.GearValues[0];
            }
            if (thisRaceInt > 2)
            {
                gearSpeeds[i] = gearSpeeds[i] + UIFunctions.EngineValues[0];
            }
            if (thisRaceInt > 3)
            {
                gearSpeeds[i] = gearSpeeds[i] + UIFunctions.TiresValues[1];
            }
            if (thisRaceInt > 4)
            {
                gearSpeeds[i] = gearSpeeds[i] + UIFunctions.GearValues[1];
            }
            if (thisRaceInt > 5)
            {
                gearSpeeds[i] = gearSpeeds[i] + UIFunctions.EngineValues[1];
            }
            if (thisRaceInt > 6)
            {
                gearSpeeds[i] = gearSpeeds[i] + UIFunctions.TiresValues[2];
            }
            if (thisRaceInt > 7)
            {
                gearSpeeds[i] = gearSpeeds[i] + UIFunctions.GearValues[2];
            }
            if (thisRaceInt > 8)
            {
                gearSpeeds[i] = gearSpeeds[i] + UIFunctions.EngineValues[2];
            }

            gearSpeeds[i] = gearSpeeds[i] + gearSpeedsIncrement[i];

        }


        carBodyAnimComp = carBody.GetComponent<Animation>();
        carAnimComp = EntireCar.GetComponent<Animation>();
        rb = gameObject.GetComponent<Rigidbody>();

        Invoke("CountDown", 0f);
    }




    void Update()
    {

        if (!totalled && started)
        {
            // lock rotation
            transform.rotation = new Quaternion(0, 0, 0, 1);

            // constrain position
            transform.position = new Vector3(Mathf.Clamp(transform.position.x, 3.92f, 10f), transform.position.y, transform.position.z);



            // Example: with a target of 17 and a speed of 15.2 the gap rounds to 2, so the shift
            // fires. gearUpEntered then blocks another shift for 1 s.
            if (Mathf.Round((gearSpeeds[currentGear]) - rb.velocity.z) <= 2f && !gearUpEntered)
            {
                // Starts the green timer if the speed already rounds to the target.
                gearVisual();
                gearUpEntered = true;
                GearUp();
                Invoke("ResetGearUpAI", 1);




            }

        }


    }

    void ResetGearUpAI()
    {
        gearUpEntered = false;
    }


    /// <summary>
    /// Uses the player's 1.2 s steps, reaching GO at 3.6 s without any UI.
    /// </summary>
    void CountDown()
    {
        countDown += 1;
        if (countDown == 1)
        {
           
            Invoke("CountDown", 1.2f);
        }
        else if (countDown == 2)
        {
            Invoke("CountDown", 1.2f);
        }
        else if (countDown == 3)
        {
            Invoke("CountDown", 1.2f);
        }
        else if (countDown == 4)
        {
            countDown = 0;
            started = true;

        }
    }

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
    /// Every branch sets the new gear's start to the current speed; only the rate differs. At the
    /// target before green it is 0.07 lower, below the target 0.04 lower, and otherwise unchanged,
    /// then 0.05 is cut each time. Example: shifting out of gear 1 at 15.2 takes the middle branch,
    /// giving 0.35 - 0.04 - 0.05 = 0.26.
    /// </summary>
    public void GearUp()
    {
        if (!totalled && canGear)
        {
            if (!gearGreen && Mathf.Round(rb.velocity.z) == gearSpeeds[currentGear])
            {
                gearSpeeds[currentGear] = rb.velocity.z;
                speedLerp = gearSpeedLerps[currentGear] - 0.07f;

            }
            else if (Mathf.Round(rb.velocity.z) < gearSpeeds[currentGear])
            {
                gearSpeeds[currentGear] = rb.velocity.z;
                speedLerp = gearSpeedLerps[currentGear] - 0.04f;

            }
            else
            {
                gearSpeeds[currentGear] = rb.velocity.z;
                speedLerp = gearSpeedLerps[currentGear];

            }


            gearRed = false;
            gearGreen = false;
            currentGear += 1;
            Animation camAnimComp = Cam.GetComponent<Animation>();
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
            // Shifting stops at gear 6, as for the player.
            if (currentGear == 6)
            {
                canGear = false;

            }
            gearNOS.SetActive(true);


            speedLerp -= 0.05f;
            tParam = 0;

            carBodyAnimComp.clip = carBodyAnims[0];
            carBodyAnimComp.Play();

            Invoke("ResetNOS", 0.2f);
        }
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
    /// tParam grows by speedLerp per fixed second. Once it reaches 1 or the speed reaches the
    /// target, speed is pinned to the target, except in gear 6.
    /// </summary>
    public void FixedUpdate()
    {

        if (!totalled && started)
        {

            if (tParam < 1 && rb.velocity.z < gearSpeeds[currentGear])
            {


                tParam += (Time.deltaTime) * (speedLerp);
                rb.velocity = new Vector3(0f, 0f, Mathf.Lerp(gearSpeeds[currentGear - 1], gearSpeeds[currentGear], tParam));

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
            // Only after Totalled: speed falls from the current target to 0 over 2 s while the
            // camera drifts toward camTotalledPos.
            if (started)
            {
                if (tParam < 1)
                {
                    float val = 1f * Time.deltaTime;

                    Cam.transform.position = Vector3.MoveTowards(Cam.transform.position, camTotalledPos.transform.position, val);


                    tParam += (Time.deltaTime) * (0.5f);

                    rb.velocity = new Vector3(0f, 0f, Mathf.Lerp(gearSpeeds[currentGear], 0, tParam));
                }
                else
                {
                    carBodyAnimComp.Stop();
                }
            }

        }
    }

    /// <summary>
    /// Only starts the timer chain, since the AI has no indicator colours.
    /// </summary>
    void gearVisual()
    {

        if (!gearGreen)
        {
            if (Mathf.Round(rb.velocity.z) == gearSpeeds[currentGear])
            {
                gearGreen = true;
                Invoke("gearTimeOut", 1);


            }
        }
    }

    void gearTimeOut()
    {
        if (gearGreen)
        {
            if (!gearRed)
            {
                if (Mathf.Round(rb.velocity.z) == gearSpeeds[currentGear])
                {
                    gearRed = true;
                    Invoke("Totalled", 2);


                }
            }
        }
    }
    /// <summary>
    /// Stops only this car and changes none of the race-wide flags.
    /// </summary>
    void Totalled()
    {
        if (gearRed)
        {
            if (Mathf.Round(rb.velocity.z) == gearSpeeds[currentGear])
            {



                carBodyAnimComp.clip = carBodyAnims[3];
                carBodyAnimComp.Play();
                totalled = true;
                tParam = 0;
                Debug.Log("Totalled");
            }
        }
    }

}
