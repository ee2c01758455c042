/*
 * Runs an intro video. After 3 seconds it plays and sweeps the high-pass cutoff to 20 over 5
 * seconds, and the image appears half a second later. Both TV effects turn off once playback
 * reaches frame 1732, and the main menu loads when the video ends.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using DG.Tweening;

public class VideoPlayerEvent : MonoBehaviour 
{
	public AudioHighPassFilter highPass;
	public RawImage rawImage;
	public VideoPlayer _VideoPlayer;
	public Colorful.TVVignette TvVignette;
	public Colorful.AnalogTV AnalogTv;
	readonly int frameToStopEffects = 1732;
	bool startCheckingFrames;
	void Start()
	{
		_VideoPlayer.loopPointReached += VideoEnded;
		_VideoPlayer.started += VideoStarted;
		Invoke("PlayVideo", 3.0f);
		Invoke("ShowRawImage", 3.0f + 0.5f);
		rawImage.enabled = false;
	}

	void VideoStarted(VideoPlayer source)
	{
		startCheckingFrames = true;
	}

	void Update()
	{
		// Frame checks begin only after the started event fires and stop once the effects are
		// removed.
		if(startCheckingFrames == false) {return;}
		
		if(_VideoPlayer.frame >= frameToStopEffects)
		{	RemoveEffects(); startCheckingFrames = false; }
	}

	void PlayVideo()
	{
		_VideoPlayer.Play();
		DOTween.To(()=> highPass.cutoffFrequency, x=> highPass.cutoffFrequency = x, 20 , 5);
	}

	void ShowRawImage()
	{
		rawImage.enabled = true;
	}

	void RemoveEffects()
	{
		TvVignette.enabled = false;
		AnalogTv.enabled = false;
	}

	void VideoEnded(VideoPlayer vp)
	{
		GetComponent<Menu>().GotoScene("MainMenu");
	}
}
