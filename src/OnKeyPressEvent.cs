using UnityEngine;
using UnityEngine.Events;

public class OnKeyPressEvent : MonoBehaviour
{
    public UnityEvent pressEvent;
    public KeyCode key;
    // Update is called once per frame
    void Update()
    {
        // GetKeyDown fires once per press, not while the key is held.
        if(Input.GetKeyDown(key))
        {
            pressEvent.Invoke();
        }
    }
}
