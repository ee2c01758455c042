/*
 * Plays one of three ending sequences on a full-screen image and text found among this object's
 * children. The race ending runs when RaceManager reports a finished race, and a failure ending
 * runs on player timeout. A hardcore ending starts from Awake when the active scene is the
 * hardcore ending cutscene. Each sequence is a coroutine that sets colors, waits fixed times and
 * fades with DOTween. It then loads the credits, restarts the scene or shows the hardcore time
 * comparison.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndingText : MonoBehaviour
{
    private Image _endBackground;
    private Text _endingText;
    private AudioSource _audioSource;
    private Menu _menu;

    public AudioClip songEnd;
    public AudioClip songBad;
    private bool hardcore;

    public GameObject hardcoreBestTimeUi;

    private void Awake()
    {
        _endBackground = GetComponentInChildren<Image>();
        _endingText = GetComponentInChildren<Text>();
        _audioSource = GetComponentInChildren<AudioSource>();
        _menu = GetComponent<Menu>();

        _endingText.text = "";
        _endBackground.color = Color.clear;

        if(SceneManager.GetActiveScene().name == "cutscene_ending_hardcore")
        {
            hardcore = true;
            _endBackground.color = Color.black;
            StartCoroutine(ShowHardcoreEnding());
        }
    }

    private void OnEnable()
    {
        // The handlers are subscribed only while enabled, so the static events keep no reference
        // to a disabled or destroyed instance.
        RaceManager.OnFinishRace += ShowEndingCoroutine;
        Race.OnPlayerTimeout += ShowNoEndingCoroutine;
    }

    private void OnDisable()
    {
        RaceManager.OnFinishRace -= ShowEndingCoroutine;
        Race.OnPlayerTimeout -= ShowNoEndingCoroutine;
    }

    void ShowEndingCoroutine(string raceName)
    {
        StartCoroutine(ShowEnding(raceName));
    }

    void ShowNoEndingCoroutine()
    {
        StartCoroutine(ShowNoEnding());
    }

    IEnumerator ShowEnding(string raceName)
    {
        _endBackground.color = Color.white;
        _endingText.color = Color.white;

        // Timing: 3 s of blank white, then the song and text start. The text fades back to white
        // 15 s later, and the credits scene loads 8 s after that, 26 s in all.
        yield return new WaitForSeconds(3);
        _audioSource.PlayOneShot(songEnd);

        _endingText.GetComponent<LanguageManagerLocalizedText>().GetText("end_" + raceName);
        
        _endingText.DOColor(Color.gray, 5);

        yield return new WaitForSeconds(15);

        _endingText.DOColor(Color.white, 5);

        yield return new WaitForSeconds(8);

        _menu.GotoScene("cutscene_credits");
    }

    IEnumerator ShowHardcoreEnding(string raceName = "hardcore")
    {
        _endBackground.color = Color.black;
        _endingText.color = Color.black;
        
        yield return new WaitForSeconds(3);
        _audioSource.PlayOneShot(songBad);

        _endingText.GetComponent<LanguageManagerLocalizedText>().GetText("end_" + raceName);

        _endingText.DOColor(Color.gray, 5);

        yield return new WaitForSeconds(15);

        _endBackground.DOColor(Color.clear, 5);

        yield return new WaitForSeconds(5);

        _audioSource.DOFade(0, 3);
        _endBackground.DOColor(Color.black, 3);
        _endingText.DOColor(Color.clear, 3);

        yield return new WaitForSeconds(9);
        _audioSource.Stop();

        hardcoreBestTimeUi.SetActive(true);

        // A record of 0 counts as no record and leaves the text empty. The record is read before
        // CheckSubtimerRecord is called, so any change that call makes does not affect this
        // comparison.
        float record = TimesManager.ins.GetSubtimerRecord("hardcore");
        float timer = 0;

        TimesManagerTimer subTimer = TimesManager.ins.getSubtimer("hardcore");

        if (subTimer != null)
        {
            timer = subTimer.time;
        }

        TimesManager.ins.CheckSubtimerRecord("hardcore");

        // For example, a timer of 95.5 against a record of 90 gives "05.50" and the slower
        // message; equal times leave the text empty.
        float difference = timer - record;
        string text = "";

        if (record != 0)
        {
            if (difference > 0)
            {
                text = difference.ToString("00.00") + " " + LanguageManager.ins.Get("secondsSlower");
            }
            else if (difference < 0)
            {
                text = difference.ToString("00.00") + " " + LanguageManager.ins.Get("secondsFaster");
            }
        }

        // The comparison goes into the second child of hardcoreBestTimeUi, which must carry a Text
        // component.
        hardcoreBestTimeUi.transform.GetChild(1).GetComponent<Text>().text = text;
    }

    IEnumerator ShowNoEnding()
    {
        _audioSource.PlayOneShot(songBad);

        yield return new WaitForSeconds(1);

        _endBackground.color = Color.white;
        _endingText.color = Color.white;

        _endingText.GetComponent<LanguageManagerLocalizedText>().GetText("end_none");

        _endingText.DOColor(Color.gray, 5);

        yield return new WaitForSeconds(5);

        _endingText.DOColor(Color.white, 5);
        // Fades this object's own AudioSource, which is the same one as _audioSource whenever this
        // object has one, since GetComponentInChildren checks the object itself first.
        gameObject.GetComponent<AudioSource>().DOFade(0, 5);

        yield return new WaitForSeconds(6);

        _menu.RestartScene();
    }

}
