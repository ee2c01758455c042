/*
 * Passes each SetOff call on to one of two events, chosen by whether this object is active itself,
 * and ignores the call while locked is true.
 */
using UnityEngine;
using UnityEngine.Events;

public class ActivatedRelay : MonoBehaviour
{
    public UnityEvent OnSetOffWhileActivated;
    public UnityEvent OnSetOffWhileDeactivated;
    public bool deactivateRightAfter = true;

    public bool locked = true;

    public void SetOff()
    {
        if (locked) return;
        if (gameObject.activeSelf)
        {
            OnSetOffWhileActivated.Invoke();
            if (deactivateRightAfter)
            {
                // Relocks after the active event fires, so later SetOff calls do nothing until
                // locked is set false again.
                locked = true;
                return;
            }
        }
        else
        {
            OnSetOffWhileDeactivated.Invoke();

        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
