/*
 * Raises onBeat while the music plays at normal time scale between startTime and endTime. Each
 * frame it tests whether playback time falls in the first 0.1 s of a beat. At 140 BPM a beat lasts
 * 60/140 ≈ 0.43 s, so onBeat can fire on several frames per beat.
 */
using UnityEngine;
using UnityEngine.Events;

public class MusicMasterBPMSync: MonoBehaviour
{
    public MusicMaster musicMaster;
    public AudioSource musicPlayer;
    float beatTime;
    public UnityEvent onBeat;
    public UnityEvent onBar;
    public float BPM = 140;
    public int beatsPerBar = 4;

    public float startTime;
    public float endTime = Mathf.Infinity;
    private void Start()
    {
        beatTime = 60 / BPM;
        if(MusicMaster.ins != null)
        {
            musicMaster = MusicMaster.ins;
        }
        if(musicPlayer == null)
        {
            musicPlayer = musicMaster.GetComponent<AudioSource>();
        }
    }
    private void Update()
    {
        if (!musicPlayer.isPlaying || Time.timeScale < 1) return;
        if (musicPlayer.time < startTime || musicPlayer.time > endTime) return;
        if (musicPlayer.time % beatTime < 0.1f)
        {
            onBeat.Invoke();
            Debug.Log("Beat");
        }
    }
}
