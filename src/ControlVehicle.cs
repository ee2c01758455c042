/*
 * Flies a hover vehicle with Unity physics, driven by the first Rewired player's input whenever
 * WaveRider.state is Driving. Each FixedUpdate first snaps the body to the ground with raycasts in
 * AlignGround, then turns input into thrust, turn force, drift, braking and boost on the
 * Rigidbody, then drives the engine sounds and tilts the graphic. A single boost tank is the
 * shared resource. Thrusting, steering flicks, checkpoints and pickups fill it, and boosting, time
 * slowing and repair drain it. Collisions and triggers cost health, spawn sparks and sounds, and
 * send deaths through KillMyself. Start must run before the first FixedUpdate because it sets up
 * the rigidbody, child transform, audio players and particles that the update uses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Rewired;
using DG.Tweening;
using UnityEngine.Events;

public class ControlVehicle : MonoBehaviour
{


    /// <summary>
    /// Start overwrites this with GetComponent, so any value set in the inspector is replaced.
    /// </summary>
    public Rigidbody r;
    public Transform cameraTransform;
    /// <summary>
    /// Visual model only: FixedUpdate rotates it for tilt and turn, AlignGround casts its
    /// look-ahead ray along its forward, and Start requires a child named "Stoplight".
    /// </summary>
    public Transform vehiGraphic;
    private Racer myRacer;
    /// <summary>
    /// Ground mask for every AlignGround raycast; anything outside it is treated as air.
    /// </summary>
    public LayerMask layerMask;
    /// <summary>
    /// Only walls on these layers trigger the side-scrape raycasts in OnTriggerStay.
    /// </summary>
    public LayerMask scrapableLayerMask;

    //Player characteristics
    private Player player; //Rewired-related, player ID pulled at runtime
    [Header("Characteristics")]
    public float spawnHealth = 50;
    public float acceleration = 25;
    /// <summary>
    /// Cap on throttle thrust. ReportActualMaxThrust adds 25 while boosting and 50 during a boost
    /// extension, and the coasting clamp allows up to twice this value.
    /// </summary>
    public float maxThrust = 75;
    /// <summary>
    /// Scales the remaining tank when Boosting adds thrust, so a fuller tank accelerates harder.
    /// </summary>
    public float boostForce = 5;
    /// <summary>
    /// When on, FixedUpdate pushes the body sideways in proportion to turnForce and speed.
    /// </summary>
    public bool driftCompensation = true;

    public float steeringSpeed = 200;
    /// <summary>
    /// FixedUpdate resets drag to 0.7 before Steering and Braking add to it, so these extra drags
    /// do not build up across steps.
    /// </summary>
    public float brakingDrag = 1;
    public float turningDrag = 0.7f;

    public float health;
    /// <summary>
    /// Clamped to 0..maxBoostTank every FixedUpdate, so any gain past the cap (a checkpoint's +1, a
    /// steering flick) is cut back on that step.
    /// </summary>
    public float boosttank = 5;
    private float maxBoostTank = 5;
    /// <summary>
    /// Gates time control and auto repair in FixedUpdate.
    /// </summary>
    public bool canPowerUp = true;

    //Features

    public float carGeneralScale = 1;
    /// <summary>
    /// When false, an airborne vehicle keeps its rotation and gets no gravity force.
    /// </summary>
    public bool canFall = true;


    [Header("Robustness")]
    [NonSerialized]
    public float groundRaycastMaxDistance = 8.5f;
    public float visualSidewaysTilt = 0.35f;
    public float visualSidewaysTurn;

    private bool isBraking;

    public AudioClip crashSound;
    public AudioClip scrapeSound;

    AudioSource enginesound;
    AudioSource turningsound;
    AudioSource boostsound;

    List<AudioSource> crashSounds = new List<AudioSource>();
    AudioSource scrapePlayer;

    /// <summary>
    /// Base gap above the ground hit; AlignGround adds more with speed and with terrain close
    /// ahead.
    /// </summary>
    public float hoverHeight = 0.5f;

    [NonSerialized]
    public float lastHor;
    [NonSerialized]
    public float driftDirection;
    [NonSerialized]
    public float driftPower;
    bool isBoosting;
    [NonSerialized]
    public float boostExtensionTime = 0;
    public MeshRenderer boostExtensionShape;
    /// <summary>
    /// Set when the boost ran dry while the button was held; FixedUpdate clears it once the button
    /// is released.
    /// </summary>
    bool boostKeyLocked = false; //true control
    bool timecontrolKeyLocked = false;  //true control
    bool healKeyLocked = false; //true control
    [NonSerialized]
    public bool isSlowingTime = false;
    [NonSerialized]
    public bool isAntiDrifting;
    /// <summary>
    /// Mirrors whether the time control button is held this step.
    /// </summary>
    [NonSerialized]
    public bool timeSlowCooling;
    /// <summary>
    /// Mirrors whether the repair button is held this step.
    /// </summary>
    [NonSerialized]
    public bool healingCooling;
    [NonSerialized]
    public bool antiDriftingCooling;

    /// <summary>
    /// Upward force used while airborne. It starts at 0 and drops by 180 per second, so after 25
    /// steps of 0.02 s it is -90. AlignGround resets it on landing.
    /// </summary>
    float appliedGravity;

    /// <summary>
    /// Index 0 is the driving material and index 1 the braking one.
    /// </summary>
    Material[] stoplightmats = new Material[2];
    List<Light> myHeadlights = new List<Light>();

    /// <summary>
    /// Extra yaw rate in degrees per second from SpinOut triggers; FixedUpdate decays it to zero.
    /// </summary>
    private float externalSwerve;


    /// <summary>
    /// Started with empty handlers so Invoke works while nobody has subscribed.
    /// </summary>
    public static event Action<string> OnTrafficCrash = (string s) => { };
    public static event Action<string> OnWaterFall = (string s) => { };

    public static event Action<SteamAchievements.Achievement> OnShortcutTake = (SteamAchievements.Achievement achievement) => { };


    /// <summary>
    /// Creates each effect only if it is missing. The heal and wave effects are parented to the
    /// vehicle, while the sparks, chunks and light stay unparented and are moved to contact points.
    /// </summary>
    void CreateParticles()
    {
        if (MySparkParticle == null)
        {
            var x = Instantiate(Resources.Load<GameObject>("Particle Sparks"));
            MySparkParticle = x.GetComponent<ParticleSystem>();
        }
        if (MyChunkParticle == null)
        {
            var x = Instantiate(Resources.Load<GameObject>("Particle Chunk"));
            MyChunkParticle = x.GetComponent<ParticleSystem>();
        }
        if (MySparkLight == null)
        {
            var x = new GameObject();
            x.name = "SparkLight (player's)";
            MySparkLight = x.AddComponent<Light>();
            MySparkLight.range = 10;
            // Starts dark. A collision sets it to 10 and FixedUpdate subtracts 1 per step, so a
            // flash fades over about ten fixed steps.
            MySparkLight.intensity = 0 ;
        }
        if (MyHealParticle == null)
        {
            var x = Instantiate(Resources.Load<GameObject>("Particle Heal"), this.transform.position, Quaternion.identity);
            MyHealParticle = x.GetComponent<ParticleSystem>();
            MyHealParticle.transform.parent = this.transform;
        }
        if(MyWavesParticle == null)
        {
            MyWavesParticle = Instantiate(Resources.Load<GameObject>("Particle Waves"), transform.position, Quaternion.identity).GetComponent<ParticleSystem>();
            MyWavesParticle.transform.parent = this.transform;
            MyWavesParticle.transform.localScale = MyWavesParticle.transform.localScale * carGeneralScale;
        }
    }
    void Awake()
    {
        // Needs a scene object named "Sounds" with these exact children, or GetComponent throws
        // here.
        GameObject soundsSource = GameObject.Find("Sounds");
        crashSounds.Add(soundsSource.transform.Find("sound_crashLow").GetComponent<AudioSource>());
        crashSounds.Add(soundsSource.transform.Find("sound_crashMed").GetComponent<AudioSource>());
        crashSounds.Add(soundsSource.transform.Find("sound_crashHigh").GetComponent<AudioSource>());
        scrapePlayer = soundsSource.transform.Find("sound_scraping").GetComponent<AudioSource>();
    }
    void Start()
    {
        // Always the first Rewired player.
        player = ReInput.players.GetPlayer(0);

        // Each checkpoint adds one unit of boost; the next FixedUpdate clamps it to maxBoostTank.
        RaceManager.OnCheckpointPassed.AddListener(() => { boosttank++; });


        r = GetComponent<Rigidbody>(); //Obtaining the rigidbody slot.
        // Steering and drift rotate this first child, not the root. myRacer is also read from the
        // same child.
        vehiChild = transform.GetChild(0);

        stoplight = vehiGraphic.Find("Stoplight").GetComponent<MeshRenderer>();
        stoplightmats[0] = Resources.Load<Material>("LightDriving");
        stoplightmats[1] = Resources.Load<Material>("LightBraking");

        enginesound = GameObject.Find("Sounds/sound_engine").GetComponent<AudioSource>();
        turningsound = GameObject.Find("Sounds/sound_turning").GetComponent<AudioSource>();
        boostsound = GameObject.Find("Sounds/sound_boost").GetComponent<AudioSource>();

        // Loops silently from the start; Healing raises its volume and FixedUpdate fades it back
        // down.
        healsoundplayer = GenerateAudioPlayer("healsoundplayer", Resources.Load<AudioClip>("sfx/snd_healing"), 0.0f, true, true);

        waveChargeSound = GenerateAudioPlayer("waveChargeSound", Resources.Load<AudioClip>("sfx/snd_wave_charge"),1, false, false, 1);
        driftInitSound = GenerateAudioPlayer("driftInitSound", Resources.Load<AudioClip>("sfx/snd_drift"), 0.7f, false, false, 1);
        waterSplashSound = GenerateAudioPlayer("waterSplashSound", Resources.Load<AudioClip>("sfx/snd_water_1"), 1, false, false, 1);

        health = spawnHealth;

        CreateParticles();

        myRacer = transform.GetChild(0).GetComponent<Racer>();

        // The main camera must carry a RacingCamera, because collisions and pickups call Bump and
        // Accentuate on it.
        MyRacingCamera = Camera.main.transform.GetComponent<RacingCamera>();

        // Collects every light tagged Headlights in the scene, not only those on this vehicle.
        foreach(GameObject i in GameObject.FindGameObjectsWithTag("Headlights"))
        {
            myHeadlights.Add(i.GetComponent<Light>());
            Debug.Log(i);
        }
    }

    private void OnDisable()
    {
        // Silences the looping repair sound and restores normal time, so disabling the vehicle
        // mid-slow does not leave the game at half speed.
        healsoundplayer.volume = 0;
        TimecontrolEnd();
    }

    void FixedUpdate()
    {

        // Runs first so that isGrounded and objectRiding are current for thrust, steering and
        // braking below.
        AlignGround();
        // Tweens over 3 seconds. For example, at thrust 75 of 75 with no turn the target pitch is
        // 0.7 + 1 = 1.7.
        enginesound.DOPitch(0.7f + (thrust / maxThrust) - (Mathf.Abs(turnForce) * 0.007f), 3);
        turningsound.volume = Mathf.Abs(turnForce) * 0.001f;
        // Stoplight

        stoplight.material = stoplightmats[0]; //Stoplight
        // Resets drag every step so that the turning and braking drag added below applies to this
        // step only.
        r.drag = 0.7f;

        // Cleared here and set again by Thrusting or Boosting; the coasting block below runs only
        // when neither sets it.
        isThrusting = false;
        if (WaveRider.state == WaveRider.GameState.Driving)
        {
            //Actions
            Thrusting();

            Steering(player.GetAxis("Steer"));
            isBraking = player.GetButton("Brake");
            if (isBraking)
            {
                Braking();
            }

            if (player.GetButton("Boost"))
            {
                Boosting();
            }
            else //Boost check keylock
            {
                isBoosting = false;

                if (boostKeyLocked)
                {
                    boostKeyLocked = false;
                }
            }

            if (canPowerUp)
            {
                // While held, Timecontrol drains the tank; on release the lock is cleared and any
                // slow motion is ended.
                timeSlowCooling = player.GetButton("Time Control");
                if (timeSlowCooling)
                {
                    Timecontrol();
                }
                else
                {
                    timecontrolKeyLocked = false;
                    if (isSlowingTime)
                    {
                        TimecontrolEnd();
                    }
                }
                healingCooling = player.GetButton("Auto Repair");

                if (healingCooling)
                {
                    Healing();
                }
                else
                {
                    healsoundplayer.volume -= Time.deltaTime;
                }
            }
            // Outside a race the vehicle regenerates 5 health per second up to spawnHealth.
            if (RaceManager.currentRace == null)
            {
                health = Mathf.Clamp(health + 5 * Time.deltaTime, 0, spawnHealth);
            }
        }


        // End-of-run states cut the boost sound at once.
        if (WaveRider.state == WaveRider.GameState.DestroyedSP || WaveRider.state == WaveRider.GameState.TimeOutSP || WaveRider.state == WaveRider.GameState.FinishedSP)
        {
            isBoosting = false;
            boostsound.Stop();
        }

        // At full thrust this is 0.25, and it fades further below while not thrusting.
        enginesound.volume = ((thrust / maxThrust) / 4);

        MySparkLight.intensity -= 1;
        scrapePlayer.volume -= Time.deltaTime * 2;
        // Decays turn force by 2 × dt of itself each step, about 4% per 0.02 s step, so steering
        // relaxes when the stick is released.
        turnForce -= turnForce * Time.deltaTime * 2;

        boosttank = Mathf.Clamp(boosttank, 0, maxBoostTank);

        // Coasting: thrust bleeds 50 × reductionSpeed per second, which is 12.5 in the air and 50
        // on the ground. While drifting on the ground it is 12.5 above 85% of max thrust, 2.5 with
        // throttle held, and 25 otherwise.
        if (!isThrusting)
        {
            enginesound.volume -= enginesound.volume * Time.deltaTime;
            float reductionSpeed = 0.25f;
            if(isGrounded)
            {
                reductionSpeed = 1;
            }
            if(isGrounded && isAntiDrifting)
            {
                if (thrust > maxThrust * 0.85f)
                {
                    reductionSpeed = 0.25f;
                }
                else if(player.GetButton("Thrust"))
                {
                    reductionSpeed = 0.05f;
                }
                else
                {
                    reductionSpeed = 0.5f;
                }
            }

            thrust -= 50 * reductionSpeed * Time.deltaTime;
            if (!isBraking)
            {

                thrust = Mathf.Clamp(thrust, 0, maxThrust * 2); //Clamp vehicle thrust in case
            }
            else
            {
                // Braking lets thrust go as low as -5, which gives a slow reverse.
                thrust = Mathf.Clamp(thrust, -5, maxThrust * 2);
            }
        }

        if(!isBoosting)
        {
            boostsound.volume -= Time.deltaTime;
        }
        

        /// Velocity based calcules

        float trackVel = r.velocity.sqrMagnitude / 100000;

        float driftCompensationPower = 1; //No compensation if not drifting

        // A drift starts only if the steer axis is past ±0.1 when the button goes down. The
        // direction stays locked while the button is held, and releasing it clears the drift.
        if (player.GetButton("Drift"))
        {
            if(!isAntiDrifting)
            {
                isAntiDrifting = true;
                float lastWheelValue = player.GetAxisRaw("Steer");
                if (lastWheelValue >= 0.1f)
                {
                    thrust -= 5;
                    driftDirection = 1;
                    driftInitSound.Play();
                }
                else if (lastWheelValue <= -0.1f)
                {
                    thrust -= 5;
                    driftDirection = -1;
                    driftInitSound.Play();
                }
                else //Neutral steer, no drift
                {
                    isAntiDrifting = false;
                }
            }
        }
        else
        {
            isAntiDrifting = false;
            driftDirection = 0;
        }

        // Moves 10% of the way each step: from 0 toward 1 it reads 0.1, then 0.19, and so on.
        driftPower = Mathf.Lerp(driftPower, driftDirection, 0.1f);

        // Yaw rate in degrees per second is turnForce plus 25 × driftPower plus the spin-out
        // swerve, applied to the child so the root's orientation stays tied to the ground.
        vehiChild.Rotate(Vector3.up, Time.deltaTime * (turnForce + ( driftPower * 25 ) + externalSwerve) * driftCompensationPower, Space.Self);

        // Exponential decay until the magnitude drops below 1, then snapped to zero.
        if(Mathf.Abs(externalSwerve) > 1)
        {
            externalSwerve -= externalSwerve * 3 * Time.deltaTime;
        }
        else
        {
            externalSwerve = 0;
        }

        if (driftCompensation) //Subfunction 
        {
            // For example, turnForce 75 at 100 units per second gives 75 × 0.1 × 0.1 = 0.75
            // velocity change per step, clamped to ±5.
            float sidewaysChange = Mathf.Clamp(turnForce * 0.1f * trackVel, -5, 5);
            r.AddForce(vehiChild.right * sidewaysChange, ForceMode.VelocityChange );
        }


        //Visuals
        float tiltz = (turnForce * visualSidewaysTilt) * -1;
        tiltz -= 15 * driftPower;
        float turn = turnForce * visualSidewaysTurn;
        turn += 35 * driftPower;
        
        // crashRotation swings only the graphic, not the physics body.
        vehiGraphic.localEulerAngles = new Vector3(0, (crashRotation + turn), tiltz);

        // Stores the scaled squared speed, not the raw speed.
        lastSpd = trackVel;

        if(Mathf.Abs(crashRotation) > 1)
        {
            crashRotation -= crashRotation * 3 * Time.deltaTime;
        }
        else
        {
            crashRotation = 0;
        }
        // Saved at the end of each step so the traffic collision handlers can use the velocity
        // from before the impact.
        speedPrevToTrafficCrash = r.velocity;

    }

    void OnCollisionEnter(Collision c)
    {
        if(WaveRider.state == WaveRider.GameState.FinishedSP)
        {
            return; //We are not doing this when vehicle has finished already
        }

        // Contacts tagged NoDamage, and the ground currently being ridden, cost no health.
        if (c.transform.CompareTag("NoDamage"))
        {
            return; //Do nothing
        }

        if(c.transform.gameObject == objectRiding)
        {
            return; //We are not taking damage from floor we are riding
        }

        // Flagged for every damaging contact, including instant death.
        RaceManager.carDamaged = true;

        if (c.collider.CompareTag("InstaDeath"))
        {
            Explode();
            KillMyself();
            return;
        }

        ContactPoint cp = c.GetContact(0);
        float mag = c.relativeVelocity.magnitude;

        MySparkParticle.transform.position = cp.point;
        MySparkParticle.transform.forward = vehiChild.forward;
        // Spark count grows with impact speed; a relative speed of 40 emits 20.
        MySparkParticle.Emit(Mathf.CeilToInt(mag * 0.5f));

        MyChunkParticle.transform.position = cp.point;
        MyChunkParticle.Emit(5);
        MySparkLight.transform.position = cp.point;
        MySparkLight.intensity = 10;

        MyRacingCamera.Bump();
        Vector3 cpDir = (cp.point - vehiChild.position).normalized;
        float dot = Vector3.Dot(vehiChild.right, cpDir);
        float volume = Mathf.Clamp(mag * 0.005f, 0, 1);
        crashSounds[0].pitch = 0.95f;

        if(!c.collider.CompareTag("NoDamage"))
        {
            // Damage is 5% of impact speed, so a hit at 100 costs 5 of the default 50 health.
            health -= c.relativeVelocity.magnitude * 0.05f;
        }

        // Strictly below zero; health of exactly 0 survives.
        if (health < 0)
        {
            Explode();
            KillMyself();
        }

        if (mag > 350)
        {

            thrust = 0;
            crashSounds[0].volume = 0.8f;
            crashSounds[0].PlayOneShot(crashSound);
        }
        // A hit above 350 also passes this check, so thrust ends at -1 and the clip plays a second
        // time at volume 0.4.
        if (mag > 100)
        {

            thrust -= 1;
            crashSounds[0].volume = 0.4f;
            crashSounds[0].PlayOneShot(crashSound);
        }

        if (c.collider.transform.CompareTag("TrafficCar"))
        {
            Debug.Log(r.velocity);
            // The collider's parent must hold a TrafficChild. The traffic car's body is given half
            // of this vehicle's velocity from before the crash.
            c.collider.transform.parent.GetComponent<TrafficChild>().Crash();
            c.collider.transform.GetComponent<Rigidbody>().velocity = speedPrevToTrafficCrash * 0.5f;

            OnTrafficCrash.Invoke(SceneManager.GetActiveScene().name);
        }
    }

    private void OnCollisionExit(Collision other)
    {
        if(other.collider.transform.CompareTag("TrafficCar"))
        {
            // When contact with traffic ends, this vehicle is also set to half of its velocity
            // from before the crash.
            r.velocity = speedPrevToTrafficCrash * 0.5f;
        }
    }

    void OnTriggerEnter(Collider other)
    {

        if (other.CompareTag("BoostItem"))
        {
            other.transform.parent.GetComponent<PickupBoost>().PickUp();
            // Fills the tank and grants 10 seconds of +50 max thrust through
            // ReportActualMaxThrust.
            boosttank = maxBoostTank; //Full boost
            boostExtensionTime = 10;

            WaveRider.MakeSound(transform, "snd_grabitem", 1);

            //Racing cam enlarge
            MyRacingCamera.Accentuate();
            

            Instantiate(Resources.Load<GameObject>("Particle ItemGrab"), transform.position, Quaternion.identity).transform.parent = transform;
        }
        if(other.CompareTag("HeadlightZone"))
        {
            SwitchHeadlights(true);
        }

        if (other.CompareTag("InstaDeath"))
        {
            // The name check ignores case, so any InstaDeath trigger whose name contains "water"
            // splashes and raises OnWaterFall.
            if(other.name.ToLower().Contains("water"))
            {
                if(!waterSplashSound.isPlaying)
                {
                    waterSplashSound.Play();
                }
                OnWaterFall?.Invoke(SceneManager.GetActiveScene().name);
            }
            KillMyself();
            // Returning here skips the SpinOut check for this trigger.
            return;
        }

        if (other.CompareTag("SpinOut"))
        {
            // A random swerve rate and graphic spin, both decayed in FixedUpdate.
            externalSwerve = UnityEngine.Random.Range(-360f, 360f);
            crashRotation = UnityEngine.Random.Range(-600f, 600f);
        }
    }

    /// <summary>
    /// Runs for any trigger the vehicle stays in, not only tagged ones, so the wall-scrape checks
    /// below run whenever the vehicle is inside some trigger.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if(other.CompareTag("InstaDeath"))
        {
            KillMyself();
        }

        RaycastHit forwardHit;
        // Forward ray with no layer mask; its distance decides how hard a scraping wall steers the
        // vehicle.
        Physics.Raycast(transform.position, vehiChild.forward, out forwardHit, 25);

        RaycastHit sideHit;
        float spdFactor = r.velocity.magnitude * 0.02f;
        // i is -1 and then +1, testing the left and then the right side.
        for (int i = -1; i < 2; i += 2)
        {
            if (Physics.Raycast(transform.position, vehiChild.right * i, out sideHit, 6, scrapableLayerMask))
            {
                // Speed loss grows with thrust. At thrust 75, max 75 and acceleration 25 it is 25
                // × 2 = 50 per second.
                thrust -= acceleration * (thrust / (maxThrust / 2)) * Time.deltaTime;
               
                float wallDistance;
                if (forwardHit.collider == null)
                {
                    // With nothing ahead the push away from the wall is weakest; a wall 10 units
                    // ahead gives the strongest turn.
                    wallDistance = 100;
                }
                else
                {
                    wallDistance = Mathf.Clamp(forwardHit.distance, 10, 30);
                }
                // Turns away from the scraped side. For example, a wall 10 ahead at speed 50
                // (spdFactor 1) gives 20° per second.
                vehiChild.Rotate(new Vector3(0, ((-200 / wallDistance) * Time.deltaTime * i) * spdFactor, 0));

                MySparkParticle.transform.position = sideHit.point;
                MySparkParticle.transform.forward = vehiChild.forward;
                MySparkParticle.Emit(Mathf.FloorToInt(thrust * 0.15f));

                // At speed 100 this is 0.3; FixedUpdate fades it by 2 per second once scraping
                // stops.
                scrapePlayer.volume = r.velocity.magnitude * 0.003f;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("HeadlightZone"))
        {
            SwitchHeadlights(false);
        }
    }

    /// <summary>
    /// At most one explosion effect every 2 seconds. Invoke calls enableExploding by name, so
    /// renaming that method stops explosions from re-arming.
    /// </summary>
    void Explode()
    {
        if (!canExplode)
        {
            return;
        }
        else
        {
            Instantiate(Resources.Load<GameObject>("Particle Explosion"), this.transform.position, Quaternion.identity);
            canExplode = false;
            Invoke("enableExploding", 2);
        }

    }

    void enableExploding()
    {
        canExplode = true;
    }

    //Graphical stuff, vehincle roller and raycasting functionality caused by speed
    private GameObject objectRiding;

   
    private float vehiChildDistance;
    /// <summary>
    /// The shortcut road that the current SkippableRoad points to. Landing on it directly fires the
    /// shortcut achievement event.
    /// </summary>
    GameObject expectedRiding;
    

    /// <summary>
    /// Casts three rays: straight down from the root, which decides whether the vehicle is
    /// grounded, and two down from a point 5 ahead and 2.5 up, at ranges 10 and 20. Their normals
    /// are blended to orient the body.
    /// </summary>
    void AlignGround()
    {
        float vehicleRayHeight = 2.5f;
        float vehicleRayExtend = 5;

        Vector3 rayTransform = transform.position + (vehiGraphic.forward * vehicleRayExtend + (transform.up * vehicleRayHeight));
        RaycastHit nearAheadHit; //Vehicle child detection raycast
        RaycastHit hit;
        bool nearAheadFound = Physics.Raycast(rayTransform, -transform.up, out nearAheadHit, 10, layerMask);
        RaycastHit farAheadHit;
        Physics.Raycast(rayTransform, -transform.up, out farAheadHit, 20, layerMask);
       if (Physics.Raycast(transform.position, -transform.up, out hit, groundRaycastMaxDistance, layerMask)) //We are grounded
        {
            //What are we riding

            vehiChild.localPosition = Vector3.zero;
            if (hit.collider.CompareTag("InstaDeath"))
            {
                Explode();
                KillMyself();
            }
            else 
            {
                // Only a change of ground runs the shortcut check.
                if (objectRiding != hit.collider.gameObject)
                {
                    objectRiding = hit.collider.gameObject;
                    if (expectedRiding != null)
                    {
                        if (expectedRiding == objectRiding)
                        {
                            // Counts as a shortcut only if the target has no PlayerTrigger or the
                            // player is not on it, meaning it was reached by jumping.
                            if(expectedRiding.GetComponentInChildren<PlayerTrigger>() == null || !expectedRiding.GetComponentInChildren<PlayerTrigger>().IsPlayerOnTrigger)
                            {
                                OnShortcutTake?.Invoke(SteamAchievements.Achievement.ACH_JUMP_HW3);
                                expectedRiding = null;
                            }
                        }
                    }

                    if (objectRiding.GetComponent<SkippableRoad>() != null)
                    {
                        expectedRiding = objectRiding.GetComponent<SkippableRoad>().PossibleShortcut;
                    }
                    else
                    {
                        expectedRiding = null;
                    }
                }
                isGrounded = true;

                // A ray that missed contributes a zero normal. That only shortens the average, and
                // FromToRotation uses direction only, so the ground normal still dominates.
                Vector3 targetUp = (hit.normal + farAheadHit.normal + nearAheadHit.normal) / 3;
                // Clears spin so physics does not fight the rotation set below.
                r.angularVelocity = Vector3.zero;

                // For example, speed 50 with ground 5 ahead gives 0.5 + 0.2 = 0.7, so the height
                // becomes 0.5 + 0.35 = 0.85.
                float hoverAddition = GetSpd() / 100;
                if (nearAheadFound)
                {
                    hoverAddition += Mathf.Clamp((1 / nearAheadHit.distance), 0, 3);
                }
                float lengthAddition = hoverAddition * 0.5f;


                // Turns 20% of the way toward the blended normal each step.
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.FromToRotation(transform.up, targetUp) * transform.rotation, 0.2f);

                RaycastHit graphicHit;
                Physics.Raycast(vehiGraphic.position, -transform.up, out graphicHit, groundRaycastMaxDistance, layerMask);

                // Snaps the position every grounded step, overriding any vertical motion from
                // physics.
                transform.position = hit.point + transform.up * (hoverHeight + lengthAddition);

                vehiChildDistance = graphicHit.distance;
                appliedGravity = 0;
            }

        }
        else //We are not on ground, apply gravity
        {
            isGrounded = false;
            // Cleared so that landing on the same object again counts as a new ride.
            objectRiding = null;
            if (canFall)
            {
                // In the air the body levels toward world up, 5% per step.
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.FromToRotation(transform.up, Vector3.up) * transform.rotation, 0.05f);
                r.AddForce(Vector3.up * appliedGravity); appliedGravity -= 180 * Time.deltaTime;
            }
        }
    }



    /// <summary>
    /// A boost starts only with more than 0.1 in the tank. It then continues while the tank stays
    /// above zero, and an empty tank locks the boost until the button is released.
    /// </summary>
    void Boosting()
    {
        if (boostKeyLocked)
        {
            return;
        }

        if (isBoosting == false && boosttank > 0.1f)
        {
            isBoosting = true;
            boostsound.volume = 1;
            boostsound.Play();
        }


        if (boosttank > 0)
        {
            r.AddForce(vehiChild.forward * thrust * 0.25f); //Run forward using given thrust
            isThrusting = true;
            // Gain scales with the remaining tank: a full tank of 5 with boostForce 5 adds 25
            // thrust per second. The tank drains 1 per second, so a full tank lasts 5 seconds.
            thrust += boosttank * boostForce * Time.deltaTime; //Boost tank * boostForce
            boosttank -= Time.deltaTime;
        }
        else
        {
            isBoosting = false;
            boostKeyLocked = true;
        }
    }

    void Thrusting()
    {
        if(isBoosting == false)
        {
            // Passive recharge proportional to thrust: 0.15 per second at thrust 75.
            boosttank += Time.deltaTime * thrust * 0.002f;
        }
        // Calling this also counts down boostExtensionTime, so it must run once per step.
        float eMaxThrust = ReportActualMaxThrust();
        if (player.GetButton("Thrust") && isGrounded && !isAntiDrifting)
        {
            thrust += acceleration * Time.deltaTime;
            isThrusting = true;
            // While the throttle is held, thrust is pulled down to the current cap, so it drops
            // once a boost or an extension ends.
            thrust = Mathf.Clamp(thrust, 0, eMaxThrust);
        }
 

        // While drifting on the ground the velocity is set directly: forward at 1.7 × thrust,
        // minus a sideways part of 0.1 × thrust toward the drift side.
        if(isAntiDrifting && isGrounded)
        {
            r.AddForce(vehiChild.forward * thrust * 1.7f);
              r.velocity = vehiChild.forward * thrust * 1.7f;
              r.velocity -= vehiChild.right * driftDirection * thrust * 0.1f;
        }
        else
        {
            r.AddForce(vehiChild.forward * thrust);
        }
    }

    void Steering(float h)
    {
        //Steering
        float steeringModPower = 1;
        float spdModifier = 1;

        // Both modifiers are fixed at 1. At full stick with steeringSpeed 200, turnForce rises by
        // 200 per second and reaches the ±75 clamp in under 0.4 s, ignoring decay.
        turnForce += (h * steeringSpeed * steeringModPower * spdModifier) * Time.deltaTime;

        // Steering flicks charge boost only while not boosting and with the tank below 98% full.
        if(!isBoosting && boosttank < maxBoostTank * 0.98f)
        {
            if (h > 0.5f && lastHor < 1)
            {
                MyWavesParticle.Emit(10);
                boosttank += 0.15f;
                lastHor = 1;

                // The pitch rises as the tank fills; half a tank gives 1.0.
                waveChargeSound.pitch = 0.5f + (boosttank / maxBoostTank);
                waveChargeSound.PlayOneShot(waveChargeSound.clip);
            }
            if (h < -0.5f && lastHor > -1)
            {
                MyWavesParticle.Emit(10);
                boosttank += 0.15f;
                lastHor = -1;

                waveChargeSound.pitch = 0.5f + (boosttank / maxBoostTank);
                waveChargeSound.PlayOneShot(waveChargeSound.clip);
            }
        } //Counter-steer boosting//
        
 
        float opsDrift = Mathf.Abs(h);
        if (opsDrift > 0.1f && isGrounded)
        {
            // Full stick on the ground adds 0.7 drag for this step.
            r.drag += turningDrag * opsDrift; //When terning your vehicle has tendencies to fall
        }

        turnForce = Mathf.Clamp(turnForce, -75, 75); //View it as rotation force limit for vehicle

    }

    /// <summary>
    /// Removes 50 thrust per second and adds twice brakingDrag while grounded. Once thrust reaches
    /// zero it sinks a little further, down to the -5 floor applied in FixedUpdate.
    /// </summary>
    void Braking()
    {
        isBraking = true;

        thrust -= 50 * Time.deltaTime;
        stoplight.material = stoplightmats[1];
        if (isGrounded)
        {
            r.drag += brakingDrag * 2;
        }

        // Stops residual creep below 0.01 units per second.
        if (r.velocity.magnitude < 0.01f)
        {
            r.velocity = Vector3.zero;
        }

        if (thrust <= 0)
        {
            thrust -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Halves time scale while the tank lasts, draining 3 per second of game time. Scaling
    /// fixedDeltaTime with it keeps physics steps about as frequent in real time. Running below
    /// 0.02 ends the slow motion and locks it until release.
    /// </summary>
    void Timecontrol()
    {
        if (timecontrolKeyLocked)
        {
            return;
        }

        MusicMaster.ins.SlowMusic(true);

        if (boosttank < 0.02f)
        {
            TimecontrolEnd();
            timecontrolKeyLocked = true;
            return;
        }

        Time.timeScale = 0.5f;
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
        WaveRider.gameSpeed = 0.5f;
        boosttank -= 3 * Time.deltaTime;
        isSlowingTime = true;
    }

    /// <summary>
    /// Restores normal time; it is also called from OnDisable and on button release.
    /// </summary>
    void TimecontrolEnd()
    {
        MusicMaster.ins.SlowMusic(false);
        Time.timeScale = 1;
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
        WaveRider.gameSpeed = 1;
        isSlowingTime = false;
    }

    /// <summary>
    /// Converts tank into health: 1.5 tank per second buys 10 health per second, only below 99%
    /// health and with more than 0.05 in the tank. The sound's pitch rises from 1 to 2 as health
    /// fills.
    /// </summary>
    void Healing()
    {
        if (health < spawnHealth * 0.99f && boosttank > 0.05f)
        {
            healsoundplayer.volume = Mathf.Lerp(healsoundplayer.volume, boosttank + 0.00066666666f, 0.1f);
            if(healsoundplayer.volume > 0.5f)
            {
                // Caps the repair loop's volume at 0.5.
                healsoundplayer.volume = 0.5f;
            }
            healsoundplayer.DOPitch((1 + health / spawnHealth), 1);
            boosttank -= 1.5f * Time.deltaTime;
            health += 10 * Time.deltaTime;
            MyHealParticle.Emit(1);
        }
        else
        {
            healsoundplayer.volume -= Time.deltaTime;
        }

        health = Mathf.Clamp(health, 0, spawnHealth);
    }

    public float GetSpd()
    {
        return r.velocity.magnitude;
    }

    public void EnablePowerups()
    {
        canPowerUp = true;
    }

    /// <summary>
    /// Has side effects: it shows boostExtensionShape only while extension time remains and counts
    /// that time down. For example, boosting during an extension gives 75 + 25 + 50 = 150.
    /// </summary>
    public float ReportActualMaxThrust()
    {
        float amt = maxThrust;
        if (isBoosting)
        {
            amt += 25;
        }
        if(boostExtensionShape != null)
        {
            boostExtensionShape.enabled = false;
        }
        if (boostExtensionTime > 0)
        {
            if (boostExtensionShape != null)
            {
                boostExtensionShape.enabled = true;
            }
            amt += 50;
            boostExtensionTime -= Time.deltaTime;
        }
        return amt;
    }

    [NonSerialized]
    public bool isThrusting;
    [NonSerialized]
    public bool isGrounded;

    RacingCamera MyRacingCamera;
    ParticleSystem MySparkParticle;
    ParticleSystem MyChunkParticle;
    ParticleSystem MyWavesParticle;
    ParticleSystem MyHealParticle;
    Light MySparkLight;

    private Transform vehiChild;
    MeshRenderer stoplight;

    /// <summary>
    /// Can dip to -5 while braking, and can reach twice maxThrust when boosted.
    /// </summary>
    public float thrust;
    /// <summary>
    /// Yaw offset in degrees on the graphic only, decayed in FixedUpdate.
    /// </summary>
    private float crashRotation;
    public float lastSpd;

    // stuff
    float smooth_y;
    float yaw;

    public float turnForce;

    Vector3 prev_up;
    
    

    Vector3 speedPrevToTrafficCrash;

    bool canExplode = true;


    void KillMyself()
    {
        // A scene with a "Race" object kills the player through the race, and only during the Driving
        // state; otherwise the racer respawns itself.
        GameObject race = GameObject.Find("Race");
        if (race != null)
        {
            if (WaveRider.state == WaveRider.GameState.Driving)
            {
                race.GetComponent<Race>().KillPlayer();
            }
        }
        else //Free race
        {
            myRacer.UseRespawn();
        }
    }

    /// <summary>
    /// Toggles every Headlights-tagged light gathered in Start.
    /// </summary>
    void SwitchHeadlights(bool on)
    {
        foreach(Light i in myHeadlights)
        {
            i.enabled = on;
        }
    }

    public void DisableFalling()
    {
        canFall = false;
    }

    public bool IsBoosting()
    {
        return isBoosting;
    }

    /// <summary>
    /// Sets health to half of spawnHealth and fills the boost tank.
    /// </summary>
    public void NoLethalHurt()
    {
        health = spawnHealth / 2;
        boosttank = maxBoostTank;
    }

    AudioSource healsoundplayer;
    AudioSource waveChargeSound;
    AudioSource driftInitSound;
    AudioSource waterSplashSound;

    /// <summary>
    /// Needs a Resources prefab "sfxPlaceholder" carrying an AudioSource. The source is parented to
    /// the vehicle and reset to local zero so it follows it, with full 3D blend, linear rolloff to
    /// 300 and no doppler.
    /// </summary>
    AudioSource GenerateAudioPlayer(string name, AudioClip clip, float initVolume, bool looping, bool playOnStart, float pitch = 1)
    {
        AudioSource toReturn;
        GameObject sfxObject = Instantiate(Resources.Load<GameObject>("sfxPlaceholder"), transform.position, Quaternion.identity);
        sfxObject.name = name;
        sfxObject.transform.parent = this.transform;
        sfxObject.GetComponent<AudioSource>().maxDistance = 300;
        sfxObject.GetComponent<AudioSource>().rolloffMode =  AudioRolloffMode.Linear;
        sfxObject.GetComponent<AudioSource>().spread = 125;
        toReturn = sfxObject.GetComponent<AudioSource>();
        toReturn.clip = clip;
        toReturn.loop = looping;
        toReturn.pitch = pitch;
        toReturn.volume = initVolume;
        toReturn.spatialBlend = 1;
        toReturn.dopplerLevel = 0;

        if(playOnStart == true)
        {
            toReturn.Play();
        }
        toReturn.transform.localPosition = Vector3.zero;
        return toReturn;
    }
}
