using UnityEngine;
using UnityEngine.UI;
public class VocalSynthesis : MonoBehaviour
{
    public AudioClip[] voices;
    AudioSource myLungs;
    public Text voiceReflections;
	// Use this for initialization
	void Start ()
    {
        myLungs = GetComponent<AudioSource>();
	}

    /// <summary>
    /// Types out the next letter and plays a voice clip for it.
    /// </summary>
    public void Vocalize()
    {
        voiceReflections.text += myThoughts[aLetter];
        if (myThoughts[aLetter] != ' ' && myThoughts[aLetter] != '.')
            myLungs.PlayOneShot(voices[Random.Range(0, voices.Length)]);

        if(aLetter < myThoughts.Length - 1)
        {
            aLetter++;
            Invoke("Vocalize", 0.1f);
        }

    }
    string myThoughts;
    int aLetter = 0;

    /// <summary>
    /// Restarts typing from the first letter; an empty string would throw on the first index.
    /// </summary>
    public void ReachOutIntoTheVoid(string WithTheseWords)
    {
        myThoughts = WithTheseWords;
        aLetter = 0;
        voiceReflections.text = "";
        Invoke("Vocalize", 0.1f);
    }

	// Update is called once per frame
	void Update ()
    {
		
	}
}
