/*
 * Plays each line's voice clip that the sibling Conversator announces, as a one-shot on the
 * assigned AudioSource.
 */
using UnityEngine;
using UnityEngine.Events;

public class ConversatorToAudioSource : MonoBehaviour {
    public AudioSource audioSource;
    Conversator c;
    void Start() {
        c = GetComponent<Conversator>();
        c.OnLineCalled.AddListener(PlayAudio);        
    }

    void PlayAudio()
	{
		audioSource.PlayOneShot(c.VoiceLine);
	}
}
