/*
 * Animates an Image by cycling through sprites at framesPerSecond, wrapping to the first after the
 * last. Start schedules NextFrame with InvokeRepeating.
 */
using UnityEngine;
using UnityEngine.UI;
public class SpriteSequence : MonoBehaviour
{
    public Sprite[] sprites;
    public int framesPerSecond;
    public Image image;

    private int frame = 0;
	// Use this for initialization
	void Start ()
    {
        InvokeRepeating("NextFrame", 0f, 1f / framesPerSecond);
	}

    void NextFrame()
    {
        image.sprite = sprites[frame];

        frame++;

        // Wrapping here keeps frame a valid index for the next call.
        if (frame > sprites.Length - 1)
        {
            frame = 0;
        }

    }
}
