/*
 * Invisible trigger: when the player's first child enters, it shows a localized message with an
 * image, then fires onPass.
 */
using UnityEngine;
using UnityEngine.Events;
using TMPro;

public class TriggerRaceNotif : MonoBehaviour
{
    public string title = "Race notification should be set";
    public string subtitle = "Race notification should be set";
    public Sprite image;

    public UnityEvent onPass;

    // Use this for initialization
    void Awake ()
    {
        // The mesh is hidden at runtime, so only the collider matters.
        GetComponent<MeshRenderer>().enabled = false;
    }
	
    void OnTriggerEnter(Collider other)
    {
        // Only the player's first child counts, not other parts of the player.
        if(other.transform == GameObject.Find("Player").transform.GetChild(0))
        {
            string subtitlefixed = LanguageManager.ins.Get(subtitle);
            // Localized subtitles mark line breaks as &n, and these become real newlines here.
            subtitlefixed = subtitlefixed.Replace("&n", "\n");
            UIMessage.instance.CreateMessage(LanguageManager.ins.Get(title), subtitlefixed, image);
            onPass.Invoke();
        }
    }
}
