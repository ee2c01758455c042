/*
 * Drives the racing view: a Cinemachine virtual camera that chases the player's vehicle, plus
 * Colorful post effects on this camera. Start caches the effects and the player, records the
 * follow offset, and attaches to the vehicle. Other scripts then reach AttachToPlayer,
 * DetachFromPlayer, Glitch, Bump and the rest through the static instance. Each frame, Update
 * grows the far clip plane, decays bump roll and glitch tearing, and eases field of view, lens
 * distortion, vignette and the negative tint toward targets chosen from the boosting, loss and
 * slow-time states.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

using Cinemachine;

public class RacingCamera : MonoBehaviour {
    public static RacingCamera instance;
    private ControlVehicle player;
    Camera cam;
    public bool isHoodCamera = false;
    public CinemachineVirtualCamera cinemachineVirtualCam = null;
	CinemachineComposer _cinemachineComposer = null;
    public Transform attachTo;

    public PostProcessLayer postProcessLayer;

    /* Jet Post processing vars */
    Colorful.LensDistortionBlur ldb;
    Colorful.FastVignette fv;
    Colorful.Glitch ge;
    Colorful.HueSaturationValue gs;
    Colorful.Negative negative;
    /// <summary>
    /// This is the resting field of view Update eases toward. AttachToPlayer resets it to 90 and
    /// PlaceRandomlyAheadOfPlayer sets it to 50.
    /// </summary>
    public float racingFov = 90f;
    /// <summary>
    /// This is extra roll in degrees added by Bump. Update decays it, and Bump only sets it again
    /// once it has reached 0.
    /// </summary>
    float bumpedRotation = 0f;
    public Vector3 _followOffset = Vector3.zero;
    /// <summary>
    /// Update recomputes this each frame from racingFov and the current state.
    /// </summary>
    private float targetFov = 60f;
    /// <summary>
    /// The lens starts at this far clip and grows by 200 units a second. For example, going from 1
    /// to the default 3500 takes about 17.5 seconds.
    /// </summary>
    public float startingFarClip = 1f;
    public float endFarClip = 3500f;
    void Awake()
    {
        // It is set in Awake so that scripts calling the camera from their Start methods find it
        // ready.
        instance = this;
    }

    void Start ()
    {

        ldb = GetComponent<Colorful.LensDistortionBlur>();
        fv = GetComponent<Colorful.FastVignette>();
        ge = GetComponent<Colorful.Glitch>();
        gs = GetComponent<Colorful.HueSaturationValue>();
        negative = GetComponent<Colorful.Negative>();
        // The vehicle is found by the object name Player. Its first child is the follow and look
        // target.
        player = GameObject.Find("Player").GetComponent<ControlVehicle>();
        attachTo = player.transform.GetChild(0);
        cam = GetComponent<Camera>();
        // The negative tint starts off and only rises while the player slows time.
        negative.Amount = 0;

        gs.enabled = true;


        cinemachineVirtualCam.m_Lens.FarClipPlane = startingFarClip;
        //Fix camera offset
        if(_followOffset == Vector3.zero)
        _followOffset = cinemachineVirtualCam.GetCinemachineComponent<CinemachineTransposer>().m_FollowOffset;

        // Attaching needs player, which was assigned above.
        AttachToPlayer();
	}

    public void SetTrackedObjectOffset(Vector3 offset)
    {
        cinemachineVirtualCam.GetCinemachineComponent<CinemachineTransposer>().m_FollowOffset = offset;
    }

    public void SetRandomTrackOffset()
    {
        // The random offset ranges from -10 to 10 on x and z and from 0 to 3 on y.
        SetTrackedObjectOffset(new Vector3(
            UnityEngine.Random.Range(-10f, 10f),
            UnityEngine.Random.Range(0f, 3f),
            UnityEngine.Random.Range(-10f, 10f)));


    }


    /// <summary>
    /// Attaches the main camera to the player.
    /// </summary>
    public void AttachToPlayer()
    {
        // Obstacle avoidance is on while chasing; DetachFromPlayer turns it off.
        cinemachineVirtualCam.GetComponent<CinemachineCollider>().enabled = true;
        racingFov = 90;
        cinemachineVirtualCam.transform.parent = null;
        cinemachineVirtualCam.m_Follow = player.transform.GetChild(0);
        cinemachineVirtualCam.m_LookAt = player.transform.GetChild(0);
		// The composer keeps the target at screen Y 0.75 while chasing, and DetachFromPlayer sets
		// it to 0.5.
		cinemachineVirtualCam.GetCinemachineComponent<CinemachineComposer>().m_ScreenY = 0.75f;
	}

    /// <summary>
    /// Give back control to the main camera,
    /// and puts it in front of player.
    /// </summary>
    public void PlaceRandomlyAheadOfPlayer()
    {
        // A narrow 30-degree lens is set here, while racingFov is set to 50 as the value Update
        // eases toward.
        cinemachineVirtualCam.m_Lens.FieldOfView = 30;
        racingFov = 50;
        Vector3 newpos = player.transform.GetChild(0).position;

        // The camera is placed 200 units ahead along the vehicle's forward, then moved 10 to 20
        // units up and up to 15 units sideways along its own axes.
        newpos += player.transform.GetChild(0).forward * 200f;
        //Do a dong shot >:D
        cinemachineVirtualCam.transform.position = newpos;
        cinemachineVirtualCam.transform.position += cinemachineVirtualCam.transform.up * UnityEngine.Random.Range(10f, 20f);
        cinemachineVirtualCam.transform.position += cinemachineVirtualCam.transform.right * UnityEngine.Random.Range(-15f, 15f);
    }

    public void DetachFromPlayer()
    {
        cinemachineVirtualCam.GetComponent<CinemachineCollider>().enabled = false;
        cinemachineVirtualCam.transform.parent = null;
        cinemachineVirtualCam.m_Follow = null;
        // Following stops but the camera keeps looking at the vehicle root, so it stays put and
        // watches the vehicle.
        cinemachineVirtualCam.m_LookAt = player.transform;
		cinemachineVirtualCam.GetCinemachineComponent<CinemachineComposer>().m_ScreenY = 0.5f;
	}


    /// <summary>
    /// Temporarily infuse camera with Glitch effects.
    /// </summary>
    public void Glitch()
    {
        // Update lowers tearing by 0.5 each frame, so 10 fades to 0 after 20 frames.
        ge.SettingsTearing.Intensity = 10;
    }


    /// <summary>
    /// Accentuate player's success.
    /// </summary>
    public void Accentuate()
    {
        // Update lerps darkness back toward 0, or toward 7 while boosting, by 10% a frame, so this
        // is a brief flash.
        fv.Darkness = 20;
    }

    /// <summary>
    /// When the player hits something, make the camera bump in an arbitrary angle!
    /// </summary>
    public void Bump()
    {
        //Stop spinning first
        if (bumpedRotation == 0)
        {
            // Bump picks a roll of up to 15 degrees either way plus a lens distortion kick, and
            // both decay in Update.
            bumpedRotation = UnityEngine.Random.Range(-15f, 15f);
            ldb.CubicDistortion = -2;
        }
    }

    public void DisableTransition()
    {
        // Later camera switches will cut instantly instead of blending.
        GetComponent<CinemachineBrain>().m_DefaultBlend.m_Style = CinemachineBlendDefinition.Style.Cut;
    }

    public void SetFarClippingPlane(float value)
    {
        // Both the real camera and the virtual lens are set here. If the lens value is below
        // endFarClip, Update keeps growing it.
        GetComponent<Camera>().farClipPlane = value;
        cinemachineVirtualCam.m_Lens.FarClipPlane = value;
    }

    void Update()
    {
        float currentClipPlane = cinemachineVirtualCam.m_Lens.FarClipPlane;

        if (currentClipPlane < endFarClip)
        {
            currentClipPlane += 200 * Time.deltaTime;
            // The clamp stops growth exactly at endFarClip.
            cinemachineVirtualCam.m_Lens.FarClipPlane = Mathf.Clamp(currentClipPlane, 0, endFarClip);
        }
        



        // The roll decays at about 2.5 per second. At 60 fps, 15 degrees loses about 4% a frame,
        // and it snaps to 0 below 0.1 so Bump can fire again.
        bumpedRotation -= bumpedRotation * 2.5f * Time.deltaTime;
        if (Mathf.Abs(bumpedRotation) < 0.1f)
            bumpedRotation = 0;

        // A loss by destruction or timeout overrides boosting.
        bool someonelost = (WaveRider.state == WaveRider.GameState.DestroyedSP || WaveRider.state == WaveRider.GameState.TimeOutSP);

        targetFov = racingFov;
        float targetLensDistortion = 0;
        float targetVignettePower = 0;


        //Glitch
        if (ge.SettingsTearing.Intensity > 0) ge.SettingsTearing.Intensity -= 0.5f;
        float dutchAngle = 0;
        // Boost effects only apply while driving. The dutch tilt is random jitter scaled by
        // boosttank/5, so a tank of 10 shakes up to 2 degrees either way.
        if (player.IsBoosting() && !someonelost && WaveRider.state == WaveRider.GameState.Driving)
        {
            targetFov = 110;
            targetLensDistortion = -1;
            targetVignettePower = 7f;
            dutchAngle = UnityEngine.Random.Range(-1f, 1f) * (player.boosttank / 5f);

            // Gradual changes for boosting
            cinemachineVirtualCam.m_Lens.Dutch = Mathf.Lerp(cinemachineVirtualCam.m_Lens.Dutch, dutchAngle, .4f);

        }
        if (someonelost)
        {
            // A loss zooms the lens in toward 25 degrees.
            targetFov = 25;
        }

        //Check for time slow...
        if (player.isSlowingTime)
        {
            // The negative tint moves at 5 per second, so it reaches full or empty in 0.2 seconds
            // within the 0 to 1 clamp below.
            negative.Amount += Time.deltaTime * 5;
        } else
        {
            negative.Amount -= Time.deltaTime * 5;
        }
        negative.Amount = Mathf.Clamp(negative.Amount, 0, 1);
        gs.MasterHue = Mathf.Clamp(gs.MasterHue, -180, 0);
        


       
        ldb.CubicDistortion = Mathf.Lerp(ldb.CubicDistortion, targetLensDistortion, 0.1f);
        fv.Darkness = Mathf.Lerp(fv.Darkness, targetVignettePower, 0.1f);
        // Each frame the field of view closes the gap by a deltaTime fraction. For example, going
        // from 90 to 110 at 60 fps, the first frame adds about 0.33.
        cinemachineVirtualCam.m_Lens.FieldOfView += (targetFov - cinemachineVirtualCam.m_Lens.FieldOfView) * Time.deltaTime;
        float bank = player.turnForce;

        // Roll combines the bump with turnForce scaled by -0.07, so a turnForce of 100 tilts the
        // camera -7 degrees.
        transform.localEulerAngles = new Vector3(0, 0, bumpedRotation + bank * -0.07f);
    }


}
