/*
 * Exercises a shared MusicMaster audio source through PlaySong, MuffleSong, UnMuffle and StopSong,
 * along with helper components that fade it, layer extra sources on it, fire beat events and
 * randomize pitch. Each test builds its objects either inside Engine.Load, so they start as part
 * of a loaded scene, or directly. It then advances simulated time with Engine.Run or Engine.Step
 * and inspects the resulting AudioSource state.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MusicTests : GameTest
{
    /// <summary>
    /// Mono clip at 1000 samples per second, so the sample count equals milliseconds: Clip(1) is
    /// 1000 samples, exactly one second, which makes song ends predictable.
    /// </summary>
    static AudioClip Clip(float seconds) => AudioClip.Create("song", (int)(seconds * 1000), 1, 1000, false);

    /// <summary>
    /// The component is created inside the load callback and captured through the lambda, so it
    /// wakes as part of a loaded scene before the test touches it.
    /// </summary>
    static MusicMaster Master()
    {
        MusicMaster m = null;
        Engine.Load("Music", () => m = new GameObject("Music").AddComponent<MusicMaster>());
        return m;
    }

    [Fact]
    public void RaceThemePlaysWhenTheRaceStarts()
    {
        RaceScene scene = RaceScene.Build();
        AudioClip theme = scene.race.GetComponent<Race>().raceTheme = Clip(60);
        AudioSource aud = MusicMaster.ins.aud;
        // Three seconds of throttle carry the player into the starter, so the race begins and its
        // theme should take over the shared source.
        Hold(KeyCode.W, 3);

        Assert.Same(theme, aud.clip);
        // time > 0 shows the clip actually advanced rather than merely being assigned.
        Assert.True(aud.isPlaying && aud.loop && aud.time > 0);
    }

    [Fact]
    public void SongStartsStopsFadesAndMuffles()
    {
        MusicMaster m = Master();
        int starts = 0;
        m.OnSongStart += () => starts++;
        m.PlaySong(Clip(1), false, 0.5f);
        // A null clip must be ignored: the start count stays 1 and the first clip keeps playing,
        // unlooped, at 0.5 volume.
        m.PlaySong(null, true);
        Assert.Equal(1, starts);
        Assert.True(m.aud.isPlaying && !m.aud.loop);
        Assert.Equal(0.5f, m.aud.volume);
        // 1.1 seconds outruns the one-second unlooped clip, so playback must have ended by itself.
        Engine.Run(1.1f);
        Assert.False(m.aud.isPlaying);

        m.PlaySong(Clip(10), true, 0.8f);
        // Muffling before the next PlaySong means the new 0.4 volume arrives muffled to 0.1, a
        // quarter of it, and UnMuffle restores the latest requested 0.4 rather than the earlier
        // 0.8.
        m.MuffleSong();
        m.PlaySong(Clip(10), true, 0.4f);
        Assert.Equal(0.1f, m.aud.volume, 3);
        m.UnMuffle();
        Assert.Equal(0.4f, m.aud.volume, 3);
        m.StopSong();
        Assert.False(m.aud.isPlaying);

        m.PlaySong(Clip(10), true, 0.8f);
        // FadeOut(1) from 0.8 should sit near 0.4 halfway through and stop playback once 0.5 + 0.6
        // seconds have passed the one-second fade.
        new GameObject("Functions").AddComponent<MusicMasterSongFunctions>().FadeOut(1);
        Engine.Run(0.5f);
        Assert.InRange(m.aud.volume, 0.3f, 0.5f);
        Assert.True(m.aud.isPlaying);
        Engine.Run(0.6f);
        Assert.False(m.aud.isPlaying);
    }

    [Fact]
    public void LayerJoinsTheSongAndFollowsItsVolume()
    {
        GameObject check = null;
        AudioSource layer = null;
        MusicMaster m = null;
        Engine.Load("Music", () =>
        {
            m = new GameObject("Music").AddComponent<MusicMaster>();
            check = new GameObject("Check");
            layer = new GameObject("Layer").AddComponent<AudioSource>();
            layer.clip = Clip(10);
            layer.loop = true;
            layer.volume = 0;
            layer.gameObject.AddComponent<MusicMasterLayer>().checkIfThisIsEnabled = check;
        });
        // The first second lets the silent layer settle before any song exists.
        Engine.Run(1);
        // MusicMasterPlayThis starts its song on start; a second later the layer must share the
        // song's playback time and have faded nearly to full volume.
        new GameObject("Play").AddComponent<MusicMasterPlayThis>().songToPlayOnStart = Clip(10);
        Engine.Run(1);
        Assert.Equal(m.aud.time, layer.time, 3);
        Assert.InRange(layer.volume, 0.9f, 0.98f);
        // Deactivating the object the layer watches should pull its volume down to near zero
        // within a second.
        check.SetActive(false);
        Engine.Run(1);
        Assert.InRange(layer.volume, 0, 0.05f);
    }

    [Fact]
    public void BeatsFallInTheFirstTenthOfEachBeatInsideTheWindow()
    {
        MusicMaster m = Master();
        var beats = new List<float>();
        MusicMasterBPMSync sync = new GameObject("Sync").AddComponent<MusicMasterBPMSync>();
        // At 60 BPM beats fall on whole seconds, so the 2 to 4.05 window holds the beats at 2, 3
        // and 4; the 12 to 20 count allows several firings inside the first tenth of each of those
        // three beats.
        sync.BPM = 60;
        sync.startTime = 2;
        sync.endTime = 4.05f;
        sync.onBeat.AddListener(() => beats.Add(m.aud.time));
        m.PlaySong(Clip(10), true);
        Engine.Run(6);
        Assert.InRange(beats.Count, 12, 20);
        Assert.All(beats, t => Assert.True(t >= 2 && t <= 4.05f && t % 1 < 0.1f));
        beats.Clear();
        // With time scale halved, the next three seconds must raise no beat at all.
        Time.timeScale = 0.5f;
        Engine.Run(3);
        Assert.Empty(beats);
    }

    [Fact]
    public void PitchIsPickedWithinRange()
    {
        Engine.Load("Music", () =>
        {
            // Twenty sources give enough draws that at least two distinct pitches are expected,
            // all between 0.9 and 1.2.
            for (int i = 0; i < 20; i++)
                new GameObject("Voice").AddComponent<AudioSource>().gameObject.AddComponent<RandomizeAudioSourcePitch>();
        });
        // One step runs the components' startup so every pitch has been picked.
        Engine.Step();
        var pitches = new List<float>();
        foreach (RandomizeAudioSourcePitch r in Object.FindObjectsOfType<RandomizeAudioSourcePitch>())
            pitches.Add(r.GetComponent<AudioSource>().pitch);
        Assert.All(pitches, p => Assert.InRange(p, 0.9f, 1.2f));
        Assert.True(pitches.Distinct().Count() > 1);
    }
}
