/*
 * Fires OnLineReached delay seconds after the Conversator on this object calls a line while its
 * progress equals eventLine.
 */
using UnityEngine;
using UnityEngine.Events;

public class ConversatorToEvent : MonoBehaviour
{
    Conversator c;
    public int eventLine;
    public float delay;
    public UnityEvent OnLineReached;

    private void Start()
    {
        c = GetComponent<Conversator>();
        c.OnLineCalled.AddListener(ListenEvent);
    }

    void ListenEvent()
    {
        // This check runs on every line call, so the event fires again each time progress equals
        // eventLine.
        if (c.progress == eventLine)
        {
            Invoke("LaunchEvent", delay);
        }
    }

    void LaunchEvent()
    {
        OnLineReached.Invoke();
    }
}
