/*
 * Steps through a list of dialog lines, one per Resume call, raising OnLineCalled for each new
 * line and OnEnd once none remain. When automated, each call schedules the next Resume after the
 * upcoming clip's length plus a quarter second. Listeners read CurrentDialogName and VoiceLine,
 * which index lines by progress.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Conversator : MonoBehaviour
{
    public UnityEvent OnLineCalled;
    public UnityEvent OnEnd;
    [SerializeField] List<DialogLine> lines;
    /// <summary>
    /// Starts at -1 so the first Resume advances to index 0.
    /// </summary>
    [System.NonSerialized] public int progress = -1;
    public bool automated = true;

    [System.Serializable]
    public class DialogLine
    {
        [SerializeField] protected string localizedString;
        [SerializeField] protected AudioClip voiceLine;

        public string Name { get => localizedString; set => localizedString = value; }
        public AudioClip VoiceLine { get => voiceLine; set => voiceLine = value; }
    }


    public List<DialogLine> Lines { get => lines; set => lines = value; }
    protected string currentDialogName;
    protected float nextLineDuration;
    protected AudioClip voiceLine;

    public string CurrentDialogName { get => lines[progress].Name; set => currentDialogName = value; }
    private float NextLineDuration { get => lines[progress + 1].VoiceLine.length; set => nextLineDuration = value; }
    public AudioClip VoiceLine { get => lines[progress].VoiceLine; set => voiceLine = value; }

    public void Resume()
    {
        // Drops any pending scheduled call, so a manual Resume cannot make the lines advance
        // twice.
        CancelInvoke("Resume");
        if (progress < lines.Count - 1)
        {
            if (automated)
                Invoke("Resume", NextLineDuration + .25f);

            progress += 1;
            OnLineCalled.Invoke();
        }
        else
            OnEnd.Invoke();
    }
}
