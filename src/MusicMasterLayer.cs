/*
 * Keeps an extra AudioSource layer aligned with the MusicMaster song. It fades the layer in or out
 * depending on whether checkIfThisIsEnabled is active in the hierarchy.
 */
using UnityEngine;
using UnityEngine.Events;

public class MusicMasterLayer : MonoBehaviour
{

    public MusicMaster musicMaster;
    public AudioSource layerPlayer;
    public GameObject checkIfThisIsEnabled;
    private void Start()
    {
        if (MusicMaster.ins != null)
        {
            musicMaster = MusicMaster.ins;
        }
        if (layerPlayer == null)
        {
            layerPlayer = GetComponent<AudioSource>();
        }
        // Only layers set to play on awake sync their start time, and only once, at the next
        // OnSongStart.
        if (!layerPlayer.playOnAwake)
            return;
        musicMaster.OnSongStart += StartSong;
    }

    void StartSong()
    {
        layerPlayer.time = musicMaster.aud.time;
        musicMaster.OnSongStart -= StartSong;
    }

    private void Update()
    {
        if (musicMaster.aud.isPlaying)
        {
            // Each frame moves the volume 10% of the way to its target: from 0 toward 1 it goes
            // 0.1, then 0.19, then 0.271.
            if (checkIfThisIsEnabled.activeInHierarchy)
                layerPlayer.volume = Mathf.Lerp(layerPlayer.volume, musicMaster.aud.volume, 0.1f);
            else
                layerPlayer.volume = Mathf.Lerp(layerPlayer.volume, 0, 0.1f);
        }
    }
}
