/*
 * Sweeps an array of bar images full-to-empty or empty-to-full. Every tween starts at the same
 * moment, but each bar's duration is 0.1 s longer than the one before, so they finish one after
 * another. isAnimating stays true until StopAnimating runs after localDelay. For example, with 4
 * bars the durations are 0.1 to 0.4 s and the flag clears at 0.5 s.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIDiagBars : MonoBehaviour
{
    public Image[] bars;

    /// <summary>
    /// When set, every DOTween tween in the game is killed, not only these bars' tweens.
    /// </summary>
    public bool clearDoTween = false;
    public bool isAnimating = false;

    void Start()
    {
        if (isAutomaticallyStarted)
            AnimateToZero();
    }

    [SerializeField]
    public bool isAutomaticallyStarted = true;
	public void AnimateToZero()
	{
        if (clearDoTween)
        {
            DOTween.Clear();
        }
        isAnimating = true;
        float localDelay = 0.1f;
        foreach (Image b in bars)
        {
            b.fillAmount = 1;
            // localDelay is used as the tween duration here, not as a start delay.
            b.DOFillAmount(0, localDelay);
            localDelay += 0.1f;
        }

        // The method is called by its string name, so renaming StopAnimating would leave
        // isAnimating stuck at true.
        Invoke("StopAnimating", localDelay);

    }

	public void StopAnimating()
	{
        isAnimating = false;
	}

	public void AnimateToFull()
	{
        if (clearDoTween)
        {
            DOTween.Clear();
        }
        isAnimating = true;
        float localDelay = 0.1f;
        foreach (Image b in bars)
        {
            b.fillAmount = 0;
            b.DOFillAmount(1, localDelay);
            localDelay += 0.1f;
        }
        Invoke("StopAnimating", localDelay);

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
