/*
 * Singleton modal message. CreateMessage sets the title, subtitle and an optional picture. It
 * offsets them right by offset and tweens them back left while fading them in, and it darkens the
 * background. RemoveMessage is scheduled after a time proportional to the subtitle length, and
 * pressing Submit dismisses early. While a message is showing, DOTween's default is switched to
 * ignore time scale.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Colorful;

public class UIMessage : MonoBehaviour
{
    public Image background;
    public Text title;
    public Text subtitle;
    public Image picture;
    public Image continueIcon;
    public Transform yesnogroup;
    public Transform colorgroup;

    /// <summary>
    /// Set in Awake, so the most recently awakened instance is the one reachable through it.
    /// </summary>
    public static UIMessage instance;

    public Vector3 offset = new Vector3(32, 0, 0);

    public UnityEngine.Events.UnityEvent OnMessageShow;
    public UnityEngine.Events.UnityEvent OnMessageDismiss;
    void Awake()
    {
        instance = this;
        // Runs at startup too, so OnMessageDismiss fires once before any message has been shown.
        RemoveMessage();
        ResetAll();
    }

    void ResetAll()
    {
        title.color = Color.clear;
        subtitle.color = Color.clear;
        picture.color = Color.clear;
        background.color = Color.clear;
        // Moves the elements right by offset; CreateMessage then tweens them left by the same
        // amount to produce a slide-in.
        title.rectTransform.position += offset;
        subtitle.rectTransform.position += offset;
        picture.rectTransform.position += offset;
    }

    void DoBlur()
    {
        GameObject go = Camera.main.gameObject;

        GaussianBlur blur = go.GetComponent<GaussianBlur>();
        blur.enabled = true;
        blur.Passes = 2;

        blur.Amount = 1;
        blur.Downscaling = 1;
        



        // Downscaling is tweened from 1 to 3 over 0.5 s.
        DOTween.To(() => blur.Downscaling, x => blur.Downscaling = x, 3, 0.5f);
        DOTween.To(() => blur.Amount, x => blur.Amount = x, 1, 0.5f);
    }

    void UnDoBlur()
    {
        GameObject go = Camera.main.gameObject;

        GaussianBlur blur = go.GetComponent<GaussianBlur>();
        blur.enabled = false;
    }

    public void CreateMessage(string Title, string Subtitle, Sprite sprite = null)
    {
        // Set before the tweens below are created so they run on unscaled time; the setting also
        // affects every other tween created before RemoveMessage restores it.
        DOTween.defaultTimeScaleIndependent = true;
        ResetAll();
        title.text = Title;
        subtitle.text = Subtitle;
        picture.sprite = sprite;
        // The picture fades in only if a sprite was given.
        if (picture.sprite != null)
        {
            picture.DOColor(Color.white, 0.75f);
        }

        yesnogroup.gameObject.SetActive(false);
        colorgroup.gameObject.SetActive(false);

        title.DOColor(Color.white, 0.75f);
        subtitle.DOColor(Color.white, 0.75f);
        background.DOColor(new Color(0, 0, 0, 0.9f), 0.25f);

        title.rectTransform.DOMove(title.rectTransform.position - offset, 0.75f);
        subtitle.rectTransform.DOMove(subtitle.rectTransform.position - offset, 0.75f);
        picture.rectTransform.DOMove(picture.rectTransform.position - offset, 0.75f);


        OnMessageShow.Invoke();

        CancelInvoke("RemoveMessage");
        // The delay is 0.13 s per subtitle character, so 50 characters give 6.5 s and an empty
        // subtitle dismisses at once. CancelInvoke restarts the timer when messages come back to
        // back.
        Invoke("RemoveMessage", Subtitle.Length * 0.13f);
    }

    void RemoveMessage()
    {
        title.DOColor(Color.clear, 0.75f);
        subtitle.DOColor(Color.clear, 0.75f);
        picture.DOColor(Color.clear, 0.75f);
        background.DOColor(Color.clear, 0.75f);
        DOTween.defaultTimeScaleIndependent = false;
        OnMessageDismiss.Invoke();
    }

    void Update()
    {
        // The cosine repeats about every 628 frames, and Image clamps negative values to 0, so the
        // icon is empty for part of each cycle.
        continueIcon.fillAmount = Mathf.Cos(Time.frameCount * 0.01f);

        // Submit calls RemoveMessage even when no message is showing, firing OnMessageDismiss each
        // time.
        if (Input.GetButtonDown("Submit"))
        {
            RemoveMessage();
        }
    }
}
