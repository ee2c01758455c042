/*
 * Owns the music AudioSource. PlaySong starts a clip, FadeOutSong lowers the volume to zero over
 * time and then stops, and MuffleSong and UnMuffle scale the volume by 0.25 and restore it. The
 * muffled flag and unmuffledVolume are shared across these calls, so a song started while muffled
 * plays quietly. Playing, fading or stopping cancels any fade still running.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the scene's song on its own AudioSource.
/// </summary>
public class MusicMaster : MonoBehaviour
{
    public static MusicMaster ins;
    public AudioSource aud;
    public event Action OnSongStart;
    const float muffledVolume = 0.25f;

    bool muffled;
    float unmuffledVolume;

    void Awake()
    {
        ins = this;
        aud = GetComponent<AudioSource>();
        if (aud == null)
        {
            aud = gameObject.AddComponent<AudioSource>();
        }
    }

    public void PlaySong(AudioClip clip, bool loop, float volume = 0.98f)
    {
        // No clip keeps the current song.
        if (clip == null)
        {
            return;
        }
        // This cancels a running fade so it cannot keep lowering the volume of the new song.
        StopAllCoroutines();
        aud.clip = clip;
        aud.loop = loop;
        aud.volume = volume;
        // The full volume is kept before the muffle is applied. For example, 0.98 while muffled
        // plays at 0.245, and UnMuffle later restores 0.98.
        unmuffledVolume = volume;
        if (muffled)
        {
            aud.volume = volume * muffledVolume;
        }
        aud.Play();
        OnSongStart?.Invoke();
    }

    public void FadeOutSong(float seconds)
    {
        StopAllCoroutines();
        StartCoroutine(FadeOut(seconds));
    }

    IEnumerator FadeOut(float seconds)
    {
        // The fade starts from the current volume, which may already be muffled. With seconds <= 0
        // the loop is skipped and the song stops at once.
        float start = aud.volume;
        float t = 0;
        while (t < seconds)
        {
            t += Time.deltaTime;
            aud.volume = Mathf.Lerp(start, 0, t / seconds);
            yield return null;
        }
        StopSong();
    }

    public void StopSong()
    {
        StopAllCoroutines();
        aud.Stop();
    }

    public void SlowMusic(bool slow)
    {
        aud.pitch = slow ? 0.5f : 1f;
    }

    public void MuffleSong()
    {
        if (muffled)
        {
            return;
        }
        muffled = true;
        // If this runs during a fade, the faded volume is stored, and UnMuffle restores that value
        // rather than the song's starting volume.
        unmuffledVolume = aud.volume;
        aud.volume = unmuffledVolume * muffledVolume;
    }

    public void UnMuffle()
    {
        if (!muffled)
        {
            return;
        }
        muffled = false;
        aud.volume = unmuffledVolume;
    }
}
