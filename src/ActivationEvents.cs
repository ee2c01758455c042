/*
 * Raises OnEnabled each time this component or its object becomes enabled, and OnDisabled each
 * time it is disabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class ActivationEvents : MonoBehaviour
{
    public UnityEvent OnEnabled;
    public UnityEvent OnDisabled;

    private void OnEnable()
    {
        OnEnabled.Invoke();
    }

    private void OnDisable()
    {
        OnDisabled.Invoke();
    }
}
