/*
 * Drives the RacingCamera on the same object from keys, with F1 following the player and F2
 * setting a random track offset.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class CinematicCamera : MonoBehaviour
{
    RacingCamera _racingCamera;

    void Start()
    {
        _racingCamera = GetComponent<RacingCamera>();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F1))
        {
            // F1 reattaches first, then reapplies the camera's own _followOffset as the tracked
            // offset.
            _racingCamera.AttachToPlayer();
            _racingCamera.SetTrackedObjectOffset(_racingCamera._followOffset);
        }

        if (Input.GetKeyDown(KeyCode.F2))
        {
            _racingCamera.SetRandomTrackOffset();
        }
    }
}
