/*
 * Fades an Image from fromColor to clear over 4 s, both on Start and whenever FadeIn is called.
 * FadeInTime tweens the image from its current colour toward fromColor.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIFadeIn : MonoBehaviour
{
    public Color fromColor = Color.black;

    // Start is called before the first frame update
    void Start()
    {
        Image img = this.GetComponent<Image>();
        img.color = this.fromColor;
        img.DOColor(Color.clear, 4f);
    }

    public void FadeIn(bool force = false)
	{
		if (force)
		{
            // Force stops every running DOTween tween in the game, not only this image's.
            DOTween.Clear(false);
        }
        Image img = this.GetComponent<Image>();
        // The image jumps to fromColor first so that the fade always starts from that colour.
        img.color = this.fromColor;
        img.DOColor(Color.clear, 4f);
    }

    public void FadeInTime(float time = 1f)
	{
        Image img = this.GetComponent<Image>();
        img.DOColor(fromColor, time);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
