/*
 * Handles the intro video. When the VideoPlayer reaches its end, EndReached hides the video image,
 * activates the fade-in object and loads the "MainMenu" scene one second later. StartFadingTextIn
 * tweens two texts to white over 2 s.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class UIIntro : MonoBehaviour
{
    public VideoPlayer vp;
    public RawImage videoHolder;
    public GameObject fadein;
    public Text text1;
    public Text text2;
    void Start()
    {
        // loopPointReached fires when playback reaches the end of the clip.
        vp.loopPointReached += EndReached;
    }

    void HitMeWithThatMenuBaby()
    {
        SceneManager.LoadScene("MainMenu");
    }

    void StartFadingTextIn()
    {
        text1.DOColor(Color.white, 2);
        text2.DOColor(Color.white, 2);
    }

    private void EndReached(UnityEngine.Video.VideoPlayer vp)
    {
        videoHolder.enabled = false;
        fadein.SetActive(true);

        // The 1 s delay gives the fade-in object time to show before the scene switches.
        Invoke("HitMeWithThatMenuBaby", 1f);
    }
}
