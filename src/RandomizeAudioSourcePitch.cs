using UnityEngine;

public class RandomizeAudioSourcePitch : MonoBehaviour
{
    public float min = 0.9f;
    public float max = 1.2f;
    // Start is called before the first frame update
    void Start()
    {
        // Picked once at start; the float Range includes both min and max.
        GetComponent<AudioSource>().pitch = Random.Range(min, max);
    }
}
