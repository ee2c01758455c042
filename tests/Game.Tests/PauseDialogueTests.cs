/*
 * Covers pausing, on-screen messages, tutorials, typewriter text, voiced conversations and
 * controller prompts. PauseScene builds a race with a sounding player source, music at 0.8 and a
 * hidden menu that OnPause reveals, then lets two frames pass. The pause tests drive input through
 * Tap, while Overlay raises Steam overlay callbacks directly. The dialogue tests assemble UI
 * pieces with the generic UI helper, advance simulated time, and check text, colours and event
 * counts.
 */
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static WaveRider.GameState;

public class PauseDialogueTests : GameTest
{
    /// <summary>
    /// Player audio that pausing must stop and unpausing must resume.
    /// </summary>
    AudioSource hum;
    /// <summary>
    /// Assigned to canUnpauseIfThisObjectIsActive, so the pause button can only unpause while this
    /// object is active.
    /// </summary>
    GameObject menu;

    UIPauseButton PauseScene()
    {
        UI<SteamManager>("Steam");
        hum = RaceScene.Build().player.AddComponent<AudioSource>();
        hum.PlayOneShot(Clip(9));
        MusicMaster.ins.PlaySong(Clip(9), true, 0.8f);
        menu = new GameObject("Menu");
        // Starts hidden; the OnPause listener below shows it.
        menu.SetActive(false);
        var p = UI<UIPauseButton>("Pause");
        p.canUnpauseIfThisObjectIsActive = menu;
        p.OnPause.AddListener(() => menu.SetActive(true));
        // Two frames let every component start before any input arrives.
        Engine.Step(2);
        return p;
    }

    static void Tap(KeyCode k = KeyCode.Escape)
    {
        // The extra frame after the hold lets the release register, so consecutive taps read as
        // separate presses.
        Hold(k, 0.1f);
        Engine.Step(1);
    }

    /// <summary>
    /// The Steam struct takes a byte flag: 1 reports the overlay opening, 0 its closing.
    /// </summary>
    static void Overlay(byte on) => Callback<GameOverlayActivated_t>.Raise(new() { m_bActive = on });

    /// <summary>
    /// 44100 samples per second, so s is the clip length in seconds.
    /// </summary>
    static AudioClip Clip(float s) => AudioClip.Create("clip", (int)(44100 * s), 1, 44100, false);

    static T UI<T>(string name, Transform parent = null) where T : Component
    {
        var g = new GameObject(name);
        // Passing false keeps local transform values; a null parent leaves the object at the scene
        // root.
        g.transform.SetParent(parent, false);
        return g.AddComponent<T>();
    }

    [Fact]
    public void PauseStopsTimeSoundsAndMusicUntilPressedAgain()
    {
        var p = PauseScene();
        int frameEnds = 0;
        p.OnPauseFrameEnd.AddListener(() => frameEnds++);
        Tap();
        // A pause sets state Paused, freezes time scale, stops the player's sound and fires
        // OnPauseFrameEnd exactly once; the music drops from 0.8 to 0.2, a quarter.
        Assert.True(WaveRider.state == Paused && Time.timeScale == 0 && !hum.isPlaying && frameEnds == 1);
        Assert.Equal(0.2f, MusicMaster.ins.aud.volume, 3);
        Tap();
        Assert.True(WaveRider.state == Driving && Time.timeScale == 1 && hum.isPlaying);
        Assert.Equal(0.8f, MusicMaster.ins.aud.volume, 3);
    }

    [Fact]
    public void PauseRulesAndAutoPause()
    {
        var p = PauseScene();
        // Neither tap may leave the game paused: the first is taken at half game speed, the second
        // with EnablePause off.
        WaveRider.gameSpeed = 0.5f;
        Tap();
        WaveRider.gameSpeed = 1;
        p.EnablePause = false;
        Tap();
        Assert.Equal(Driving, WaveRider.state);
        p.EnablePause = true;
        // A disconnected controller must auto-pause after a delay: nothing has happened at 0.6
        // seconds, but the pause is in place by 0.8.
        Rewired.ReInput.DisconnectController();
        Engine.Run(0.6f);
        Assert.Equal(Driving, WaveRider.state);
        Engine.Run(0.2f);
        Assert.Equal(Paused, WaveRider.state);
        // With the menu inactive, Escape cannot unpause.
        menu.SetActive(false);
        Tap();
        Assert.Equal(Paused, WaveRider.state);
        menu.SetActive(true);
        // With the menu active this tap resumes play; the overlay opening then pauses the game
        // again, and a later Escape resumes it.
        Tap();
        Overlay(1);
        Engine.Run(0.5f);
        Assert.Equal(Paused, WaveRider.state);
        Tap();
        Engine.Run(1);
        Assert.Equal(Driving, WaveRider.state);
        // Even with EnablePause off, the overlay freezes time scale and audio while open and
        // restores both when it closes.
        p.EnablePause = false;
        Overlay(1);
        Assert.True(Time.timeScale == 0 && AudioListener.pause);
        Overlay(0);
        Assert.True(Time.timeScale == 1 && !AudioListener.pause);
    }

    /// <summary>
    /// The object stays inactive until every UIMessage reference is filled, so its startup sees
    /// them. Background, picture and continueIcon share one Image, and both groups share one
    /// Transform.
    /// </summary>
    static UIMessage Message()
    {
        var g = new GameObject("Message");
        g.SetActive(false);
        var m = g.AddComponent<UIMessage>();
        m.title = UI<Text>("T", g.transform);
        m.subtitle = UI<Text>("S", g.transform);
        m.background = m.picture = m.continueIcon = UI<Image>("P", g.transform);
        m.yesnogroup = m.colorgroup = UI<Transform>("G", g.transform);
        g.SetActive(true);
        return m;
    }

    [Fact]
    public void RaceNotifShowsLocalizedMessageForItsTime()
    {
        RaceScene.Build();
        var m = Message();
        // A 40-wide trigger across the track at z 12 that the driving player cannot miss.
        var t = RaceScene.Box("Notif", new Vector3(0, 2, 12), new Vector3(40, 10, 2), true);
        t.AddComponent<MeshRenderer>();
        var n = t.AddComponent<TriggerRaceNotif>();
        n.title = "notif_title";
        n.subtitle = "notif_drift";
        // After crossing it, the message shows the localized text for notif_title and notif_drift
        // with a white title.
        Hold(KeyCode.W, 1.5f);
        Engine.Run(0.8f);
        Assert.Equal("Heads up", m.title.text);
        Assert.Equal("Hold Drift in turns.\nBoost on straights.", m.subtitle.text);
        Assert.Equal(Color.white, m.title.color);
        // By the end of this wait, both the title and the background must have faded to clear.
        Engine.Run(40 * 0.13f);
        Assert.Equal(Color.clear, m.title.color);
        Assert.Equal(Color.clear, m.background.color);
    }

    [Fact]
    public void MessageClockRestartsAndSubmitDismisses()
    {
        var m = Message();
        var once = UI<ButtonPressDetector>("Once");
        once.ButtonName = "Submit";
        int dismissed = 0, pressed = 0;
        m.OnMessageDismiss.AddListener(() => dismissed++);
        once.OnButtonPressed.AddListener(() => pressed++);
        // The second message at one second restarts the clock: nothing is dismissed 0.6 seconds
        // after it, but one dismissal arrives within 1.4 seconds.
        m.CreateMessage("A", "0123456789");
        Engine.Run(1);
        m.CreateMessage("B", "0123456789");
        Engine.Run(0.6f);
        Assert.Equal(0, dismissed);
        Engine.Run(0.8f);
        Assert.Equal(1, dismissed);
        m.CreateMessage("C", "0123456789");
        // Two Submit taps raise the dismiss count from 1 to 3, while the detector listening to the
        // same button reports only one press.
        Tap(KeyCode.Return);
        Tap(KeyCode.Return);
        Assert.True(dismissed == 3 && pressed == 1);
        Engine.Run(1);
        // Even with time frozen, Return dismisses the message and its subtitle must end up clear.
        Time.timeScale = 0;
        m.CreateMessage("D", "0123456789");
        Tap(KeyCode.Return);
        Engine.Run(1);
        Assert.Equal(Color.clear, m.subtitle.color);
    }

    [Fact]
    public void TutorialShowsFirstMatchHidingThoseBefore()
    {
        UI<Camera>("Cam").tag = "MainCamera";
        var tuts = new[] { "Steer", "Boost", "BoostPlus" }.Select(n => new GameObject(n)).ToArray();
        var u = UI<UITutorial>("Tutorials");
        u.tag = "MainTutorial";
        u.tutorials = tuts;
        Engine.Step(1);
        // The lookup ignores case: BOOST finds Boost, Steer before it is hidden, and Boost and
        // BoostPlus stay active.
        UITutorial.main.LaunchTutorial("BOOST");
        Assert.Equal(new[] { false, true, true }, tuts.Select(g => g.activeSelf));
        // A name that matches nothing hides every entry.
        u.LaunchTutorial("none");
        Assert.DoesNotContain(tuts, g => g.activeSelf);
    }

    [Fact]
    public void TypeWriterAndVoiceTypeALetterAtATime()
    {
        UI<LanguageManager>("Lang");
        var t = UI<Text>("Hint");
        var w = t.gameObject.AddComponent<UITypeWriter>();
        var v = UI<VocalSynthesis>("Voice");
        var lungs = v.gameObject.AddComponent<AudioSource>();
        v.voices = new[] { Clip(0), Clip(0) };
        v.voiceReflections = UI<Text>("Said");
        Engine.Step(2);
        // The typewriter and the voice run side by side; 0.35 seconds shows the first three
        // letters of the localized hint.
        w.StartTypingLocalizedText("hint_tutorial");
        v.ReachOutIntoTheVoid("Hi. Ride on, rider. Yo");
        Engine.Run(0.35f);
        Assert.Equal("Lea", t.text);
        w.StartTypingLocalizedText("hint_tutorial");
        Engine.Run(0.35f);
        Assert.Equal("Lea", t.text);
        var heard = new HashSet<AudioClip>();
        // Each frame records the latest one-shot clip, so the superset check below proves that
        // only the configured voice clips were played.
        for (int i = 0; i < 130; i++, Engine.Step(1))
            heard.Add(lungs.lastOneShot);
        Assert.Equal("Learn to ride.", t.text);
        // Once typing completes the text rect sits at y 0; three seconds later it must have moved
        // to y 250.
        Assert.Equal(0, w.rt.anchoredPosition.y);
        Assert.Equal("Hi. Ride on, rider. Yo", v.voiceReflections.text);
        Assert.Equal(16, lungs.oneShotCount);
        Assert.Superset(v.voices.ToHashSet(), heard);
        Engine.Run(3);
        Assert.Equal(250, w.rt.anchoredPosition.y);
    }

    [Fact]
    public void ConversationTimesLinesByClipThenEnds()
    {
        UI<LanguageManager>("Lang");
        var c = UI<Conversator>("Talk");
        // Two lines whose clips last 2 and 3 seconds, and those clip lengths set how long each
        // line stays.
        c.Lines = new() { new() { Name = "talk_1", VoiceLine = Clip(2) }, new() { Name = "talk_2", VoiceLine = Clip(3) } };
        var g = c.gameObject;
        var voice = g.AddComponent<ConversatorToAudioSource>().audioSource = g.AddComponent<AudioSource>();
        var shown = g.AddComponent<ConversatorToUIText>().uiText = UI<Text>("Line");
        var e = g.AddComponent<ConversatorToEvent>();
        // The event fires one second after the line with index 1 is reached.
        e.delay = e.eventLine = 1;
        int reached = 0, ended = 0;
        e.OnLineReached.AddListener(() => reached++);
        c.OnEnd.AddListener(() => ended++);
        Engine.Step(1);
        c.Resume();
        // The first line shows at 2.2 seconds and the second by 2.3, close to the end of the
        // 2-second first clip; by then each line's clip has been played once.
        Engine.Run(2.2f);
        Assert.Equal("Can you hear me?", shown.text);
        Engine.Run(0.1f);
        Assert.Equal("Ride on.", shown.text);
        Assert.Equal(2, voice.oneShotCount);
        // At about 3.25 seconds the delayed event has fired but the conversation is still running;
        // the 3-second second clip ends it before 5.5.
        Engine.Run(0.95f);
        Assert.True(reached == 1 && ended == 0);
        Engine.Run(2.25f);
        Assert.Equal(1, ended);
    }

    [Fact]
    public void ControllerInputShowsKeyAndJoystickSprite()
    {
        var pad = new Sprite();
        // While the only joystick name is empty, the player counts as a keyboard user; renaming it
        // to Pad switches later prompts to the joystick sprite.
        Device.JoystickNames.Add("");
        T Key<T>() where T : Component
        {
            var k = UI<T>("Key");
            var ci = k.gameObject.AddComponent<UIControllerInput>();
            ci.action = "Pause";
            ci.spriteForJoystickUsers = pad;
            Engine.Step(1);
            return k;
        }
        Text keys = Key<Text>();
        Image keyboard = Key<Image>();
        Device.JoystickNames[0] = "Pad";
        Image pads = Key<Image>();
        Assert.Equal("Escape", keys.text);
        Assert.Null(keyboard.sprite);
        Assert.Same(pad, pads.sprite);
    }

    [Fact]
    public void ControllerTutorialRowsFadeAndGo()
    {
        UI<LanguageManager>("Lang");
        var tut = UI<UIControllerTutorial>("Help");
        var actions = UI<Transform>("Actions", tut.transform);
        // Row template: a Back image with UIMultiAlpha and I, T and G children, which ShowAction
        // copies for each binding.
        var back = UI<Image>("Back", UI<Transform>("Row", actions));
        back.gameObject.AddComponent<UIMultiAlpha>();
        UI<Image>("I", back.transform);
        UI<Text>("T", back.transform);
        UI<Image>("G", back.transform);
        Engine.Step(1);
        // Thrust yields one row per key binding, W and UpArrow; rows stay white until about 6.8
        // seconds, are clear by 8.1, and are gone, except the template, by 9.1.
        tut.ShowAction("Thrust");
        Engine.Run(1.1f);
        var rows = actions.GetComponentsInChildren<Text>();
        Assert.Equal(new[] { "Thrust - W", "Thrust - UpArrow" }, rows.Select(t => t.text));
        Engine.Run(5.7f);
        Assert.Equal(Color.white, rows[0].color);
        Engine.Run(1.3f);
        Assert.Equal(Color.clear, rows[0].color);
        Engine.Run(1);
        Assert.Equal(1, actions.childCount);
        // After a joystick button press, a new ShowAction lists the joystick binding in a fresh
        // row.
        Device.Press(KeyCode.JoystickButton0);
        tut.ShowAction("Thrust");
        Assert.Equal("Thrust - JoystickButton0", actions.GetChild(1).GetComponentInChildren<Text>().text);
    }
}
