/*
 * Fires UnityEvents when the player's vehicle crosses this trigger: one when it is boosting, and
 * one when its rigidbody speed exceeds speedThreshold.
 */
using UnityEngine;
using UnityEngine.Events;
public class BoostDetector : MonoBehaviour
{
    // When the player goes through this detection, the player's speed will
    // determine whether to trigger the following events.
    public float speedThreshold = 50.0f;

    public UnityEvent onBoostDetected;
    public UnityEvent onSpeedTrap;
    /// <summary>
    /// Only this script sets these flags. triggeredBoost is set to true and is not cleared again
    /// here, so onBoostDetected fires at most once. triggeredTrap is cleared by Rearm 1.5 seconds
    /// after each speed trap.
    /// </summary>
    bool triggeredBoost = false, triggeredTrap = false;
    private void OnTriggerEnter(Collider other)
    {
        // The entering collider sits on a child of the player, so the tag and ControlVehicle are
        // read from its parent.
        if(other.transform.parent != null && other.transform.parent.CompareTag("Player"))
        {
            ControlVehicle cv = other.transform.parent.GetComponent<ControlVehicle>();
            if(cv.IsBoosting() && !triggeredBoost){
                onBoostDetected.Invoke();
                triggeredBoost = true;
            }

            if(cv.r.velocity.magnitude > speedThreshold && !triggeredTrap){
                onSpeedTrap.Invoke();
                triggeredTrap = true;
                Invoke("Rearm", 1.5f);
            }
        }
    }

    void Rearm(){
        triggeredTrap = false;
    }
    
}
