/*
 * Pauses and resumes play from the Pause button of the first Rewired player, and pauses by itself
 * after a controller disconnects or the Steam overlay opens. The event handlers only raise flags.
 * CheckAutoPause polls those flags twice a second, pauses when the game is driving at speed 1 or
 * more with pausing enabled, and then clears both flags. Pause and Unpause set the shared game
 * state, time scale, player audio and music muffling, and fire UnityEvents, with one more event at
 * the end of the frame after pausing. When pausing is disabled, the overlay handler freezes time
 * and audio itself instead.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Rewired;
using UnityEngine.Events;

public class UIPauseButton : MonoBehaviour
{
	public UnityEvent OnPause;
	public UnityEvent OnPauseFrameEnd;
	public UnityEvent OnUnpause;
	public GameObject canUnpauseIfThisObjectIsActive;
	public Rewired.Player player;
	public bool EnablePause = true;

	public bool controllerWasDisconnected = false;
	public bool steamOverlayOpen = false;

	protected Steamworks.Callback<Steamworks.GameOverlayActivated_t> m_GameOverlayActivated;

    // Use this for initialization
    void Start () 
	{
        player = ReInput.players.GetPlayer(0);
		// Starts polling for auto-pause reasons after one second, then every 0.5 seconds.
		InvokeRepeating("CheckAutoPause", 1, .5f);
		ReInput.ControllerDisconnectedEvent += ControllerDisconnected;
	}

	void OnDestroy()
	{
		ReInput.ControllerDisconnectedEvent -= ControllerDisconnected;
	}

	void OnEnable()
	{
		if(SteamManager.Initialized)
		{	m_GameOverlayActivated = Steamworks.Callback<Steamworks.GameOverlayActivated_t>.Create(OnGameOverlayActivated); }
	}

	void OnGameOverlayActivated(Steamworks.GameOverlayActivated_t pCallback)
	{
		if(pCallback.m_bActive != 0) //If Overlay Opens
		{
			if(EnablePause)
			{	steamOverlayOpen = true; }
			else
			{	Time.timeScale = 0.0f; AudioListener.pause = true; }
		}
		else //If overlay closes
		{
			if(!EnablePause)
			{	Time.timeScale = 1.0f; AudioListener.pause = false; }
		}
	}

	public void ControllerDisconnected(ControllerStatusChangedEventArgs status)
	{
		controllerWasDisconnected = true;
	}

	public void Pause()
	{
		WaveRider.MakeSound(transform, "snd_pause", 0.5f);
		WaveRider.state = WaveRider.GameState.Paused;
		AudioSource[] sources = GameObject.Find("Player").GetComponentsInChildren<AudioSource>();
		foreach(AudioSource a in sources)
		{	a.Pause(); }
		Time.timeScale = 0.0f;
		MusicMaster.ins.MuffleSong();
		OnPause.Invoke();
		StartCoroutine(pauseFrame());
	}


    /// <summary>
    /// This is basically a "pause...on whichever last frame it has to on", so that effects and things can take frame by frame screenshots.
    /// </summary>
	IEnumerator pauseFrame()
	{
		yield return new WaitForEndOfFrame();
		OnPauseFrameEnd.Invoke();
	}

	public void Unpause()
	{
		WaveRider.MakeSound(transform, "snd_unpause", 0.5f);
		WaveRider.state = WaveRider.GameState.Driving;
		AudioSource[] sources = GameObject.Find("Player").GetComponentsInChildren<AudioSource>();
		foreach(AudioSource a in sources)
		{	a.UnPause(); }
		// Restores the game's configured speed rather than 1, so play that was slowed resumes
		// slowed.
		Time.timeScale = WaveRider.gameSpeed;
		MusicMaster.ins.UnMuffle();
		OnUnpause.Invoke();
	}


    /// <summary>
    /// Pause and control keyboard input busyness. Unpausing, especially.
    /// </summary>
	void Update () 
	{
		if(player.GetButtonDown("Pause"))
		{
			if(WaveRider.state == WaveRider.GameState.Driving && EnablePause == true)
			{
				// No pause while gameSpeed is below 1, e.g. at 0.5.
				if(WaveRider.gameSpeed >= 1.0)
				{	Pause(); }
			}
			else
			{
				// A press while not driving, or while pausing is disabled, tries to unpause, but
				// only if that object is active in the hierarchy.
				if(canUnpauseIfThisObjectIsActive.activeInHierarchy == true)
				{	Unpause(); }
			}
		}
	}

    /// <summary>
    /// Any reason to autopause (controller detaching, pause from steam overlay, whatever) goes through here. 
    /// </summary>
	void CheckAutoPause()
	{

		if(controllerWasDisconnected == true || steamOverlayOpen == true)
		{
			if(WaveRider.state == WaveRider.GameState.Driving && EnablePause == true)
			{
				if(WaveRider.gameSpeed >= 1.0)
				{	Pause(); }
			}
		}

		// Flags are cleared even when no pause happened, so a disconnect while in a menu is
		// forgotten.
		if(controllerWasDisconnected == true)
		{	controllerWasDisconnected = false; }
		if(steamOverlayOpen == true)
		{	steamOverlayOpen = false; }
	}
}
