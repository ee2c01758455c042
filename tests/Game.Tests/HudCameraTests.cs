/*
 * Drives HUD widgets and the race camera through short scripted races and checks what they show.
 * Each test builds a RaceScene and hangs HUD components on bare GameObjects through the helpers
 * below. It advances time with Engine.Run, which takes seconds, or Engine.Step, which takes
 * frames, presses keys through Device, and then asserts on label text, colours, fill amounts and
 * camera fields. The GameTest constructor resets the shared static game state first, so each test
 * may set WaveRider flags or state without undoing them.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudCameraTests : GameTest
{
    static T Hud<T>() where T : Component
    {
        var g = new GameObject();
        g.AddComponent<Image>();
        g.AddComponent<Text>();
        return g.AddComponent<T>();
    }

    static Image I(Component c) => c.GetComponent<Image>();

    /// <summary>
    /// Gives a separate label for fields such as textval or lowHealthTexts that take their own
    /// Text.
    /// </summary>
    static Text T() => new GameObject().AddComponent<Text>();

    /// <summary>
    /// Builds the scene and holds W for three seconds, so tests start past the phase that
    /// HudShowsTheRace checks. There the timer label is still empty after one second and shows the
    /// time left after three.
    /// </summary>
    static RaceScene Race()
    {
        var s = RaceScene.Build();
        Hold(KeyCode.W, 3);
        return s;
    }

    /// <summary>
    /// localEulerAngles.z lies in 0..360, and adding 180, taking mod 360 and subtracting 180 maps
    /// it to -180..180. For example, 350 gives 530 % 360 = 170, then -10. Adding 0.07 × turnForce
    /// cancels the roll that steering alone produces, which the test asserts is near zero with
    /// turnForce above 5. A non-zero result therefore means extra roll, such as after a hit.
    /// </summary>
    static float Bump(RaceScene s) => (s.camera.transform.localEulerAngles.z + 180) % 360 - 180 + 0.07f * s.vehicle.turnForce;

    [Fact]
    public void HudShowsTheRace()
    {
        var s = RaceScene.Build();
        var m = Hud<UISpeedometer>();
        m.textval = T();
        var b = I(Hud<UIBoost>());
        Hold(KeyCode.W, 1);
        // One second after the build the timer label is still empty. After three seconds in total
        // it shows timeleft as two digits, and the notification reads Race start!.
        Assert.Equal("", s.timer.text);
        Hold(KeyCode.W, 2);
        Assert.Equal(s.racer.timeleft.ToString("00"), s.timer.text);
        Assert.Equal("Race start!", s.notification.text);
        Assert.Equal(s.vehicle.GetSpd().ToString("000"), m.textval.text);
        Assert.True(I(m).fillAmount > 0.8f);
        // A boosttank of 5 gives a full bar, within a 0.05 tolerance.
        Assert.Equal(s.vehicle.boosttank / 5, b.fillAmount, 0.05f);
        // By about 9.2 seconds after the build the notification has been cleared.
        Engine.Run(6.2f);
        Assert.Equal("", s.notification.text);
    }

    [Fact]
    public void TimerUnderTenAndSlowMotion()
    {
        var s = Race();
        var beep = s.timer.GetComponent<AudioSource>();
        beep.clip = AudioClip.Create("beep", 44100, 1, 44100, false);
        // While paused with 5.1 seconds left, the timer turns red, switches to one decimal and
        // sits below y -140, and the beep stays silent. After the state returns to Driving at 4.1
        // seconds, the beep starts within 0.2 seconds.
        WaveRider.state = WaveRider.GameState.Paused;
        s.racer.timeleft = 5.1f;
        Engine.Run(0.5f);
        Assert.False(beep.isPlaying);
        Assert.Equal(Color.red, s.timer.color);
        Assert.Equal(s.racer.timeleft.ToString("0.0"), s.timer.text);
        Assert.True(s.timer.rectTransform.anchoredPosition.y < -140);
        WaveRider.state = WaveRider.GameState.Driving;
        s.racer.timeleft = 4.1f;
        Engine.Run(0.2f);
        Assert.True(beep.isPlaying);
        // Thirty frames with Q held must turn the timer green and leave timeleft above 4, even
        // though it was set to 4.1 before 0.2 seconds of driving.
        Device.Press(KeyCode.Q);
        Engine.Step(30);
        Assert.Equal(Color.green, s.timer.color);
        Assert.True(s.racer.timeleft > 4);
    }

    [Fact]
    public void HealthRedAndBlinking()
    {
        var s = RaceScene.Build();
        var h = Hud<UIHealth>();
        var w = T();
        h.lowHealthTexts = new[] { w };
        Engine.Step(2);
        // Health 30 turns the bar red within two frames. After 1.5 seconds the bar is white with a
        // fill of 0.6, which fits health divided by 50.
        WaveRider.state = WaveRider.GameState.Paused;
        s.vehicle.health = 30;
        Engine.Step(2);
        Assert.Equal(Color.red, I(h).color);
        Engine.Run(1.5f);
        Assert.Equal(0.6f, I(h).fillAmount, 0.01f);
        Assert.Equal(Color.white, I(h).color);
        // At health 15, the low-health label's alpha summed over 60 frames must land between 20
        // and 40. That is an average between a third and two thirds, so the label blinks instead
        // of staying fully on or off.
        s.vehicle.health = 15;
        float sum = 0;
        for (int i = 0; i < 60; i++, Engine.Step(1))
            sum += w.color.a;
        Assert.InRange(sum, 20, 40);
        Assert.Equal(Color.red, I(h).color);
    }

    [Fact]
    public void BoostBarIndicatorAndBloom()
    {
        var s = RaceScene.Build();
        // The three bars are a plain bar, an indicator with bloom, and a bloom-only bar.
        UIBoost bar = Hud<UIBoost>(), ind = Hud<UIBoost>(), bl = Hud<UIBoost>();
        ind.isIndicator = bl.isBloom = ind.isBloom = true;
        // After 60 idle frames the indicator is full and the bloom is invisible. After one second
        // of boost with W held, the indicator is empty, the bloom alpha is 0.7 to 1, and the plain
        // bar shows half alpha while still tracking boosttank / 5.
        Engine.Step(60);
        Assert.Equal(1, I(ind).fillAmount);
        Assert.Equal(0, I(bl).color.a, 0.01f);
        Device.Press(KeyCode.W);
        Hold(KeyCode.Space, 1);
        Assert.Equal(0, I(ind).fillAmount);
        Assert.InRange(I(bl).color.a, 0.7f, 1);
        Assert.Equal(0.5f, I(bar).color.a, 0.01f);
        Assert.Equal(s.vehicle.boosttank / 5, I(bar).fillAmount, 0.05f);
    }

    [Fact]
    public void PanelAndMaterialPerState()
    {
        // UIGamestate shows the panel only in its own state, and MaterialGamestate swaps the
        // renderer's material. Before the first switch to Paused no material has been set at all.
        var p = new GameObject();
        var g = new GameObject().AddComponent<UIGamestate>();
        g.thisState = WaveRider.GameState.Paused;
        g.opensThis = p;
        var r = g.gameObject.AddComponent<MeshRenderer>();
        var m = g.gameObject.AddComponent<MaterialGamestate>();
        m.thisGamestate = g.thisState;
        m.setsThisMaterial = new Material();
        m.alternativeMaterial = new Material();
        Engine.Step(2);
        Assert.False(p.activeSelf);
        Assert.Null(r.sharedMaterial);
        WaveRider.state = WaveRider.GameState.Paused;
        Engine.Step(1);
        Assert.True(p.activeSelf);
        Assert.Same(m.setsThisMaterial, r.sharedMaterial);
        // Holding U closes the panel while the state is still Paused. Leaving Paused then installs
        // alternativeMaterial rather than clearing it.
        Hold(KeyCode.U, 0.1f);
        Assert.False(p.activeSelf);
        WaveRider.state = WaveRider.GameState.Driving;
        Engine.Step(1);
        Assert.Same(m.alternativeMaterial, r.sharedMaterial);
    }

    [Fact]
    public void HardcoreSubtimerAndTimes()
    {
        // Hardcore is set before the scene is built. The subtimer shows TimesManager's formatted
        // currentTime, UITimeA copies it after "Time: ", and with no best time recorded here the
        // best label shows the dashes.
        WaveRider.hardcore = true;
        RaceScene.Build();
        var sub = Hud<UISubtimer>().GetComponent<Text>();
        var ta = Hud<UITimeA>();
        ta.t = T();
        ta.tbest = T();
        Hold(KeyCode.W, 3);
        Assert.Equal(TimesManager.ins.ConvertTime(TimesManager.ins.currentTime), sub.text);
        Assert.Equal("Time: " + sub.text, ta.t.text);
        Assert.Equal("Best: --:--.--", ta.tbest.text);
    }

    [Fact]
    public void SmallReadouts()
    {
        var s = RaceScene.Build();
        var tour = Hud<UITourism>().GetComponent<Text>();
        var ps = Hud<ColorToSpeed>().gameObject.AddComponent<ParticleSystem>();
        var sg = Hud<UISpeedGroup>();
        sg.healControlIndicator = I(sg);
        var clock = sg.timeControlIndicator = new GameObject().AddComponent<Image>();
        var arrow = Hud<LookatIfExists>().gameObject.AddComponent<MeshRenderer>();
        // The objective starts inactive, so the arrow renderer must stay disabled until the goal
        // is activated.
        var goal = new GameObject { tag = "objective" };
        goal.transform.position = new Vector3(50, 0, 0);
        goal.SetActive(false);
        Device.Press(KeyCode.W);
        Engine.Run(1);
        Assert.Equal("Off", tour.text);
        // While driving, the particle start alpha equals vehicle.lastSpd. With tourism on and
        // Space and E held, it is 1.
        Assert.Equal(s.vehicle.lastSpd, ps.main.startColor.color.a, 0.001f);
        Assert.False(arrow.enabled);
        WaveRider.tourism = true;
        goal.SetActive(true);
        Device.Press(KeyCode.Space);
        Device.Press(KeyCode.E);
        Engine.Run(0.5f);
        Assert.Equal("On", tour.text);
        Assert.Equal(1, ps.main.startColor.color.a);
        Assert.True(arrow.enabled);
        // A yaw of 90 faces +x, toward the goal placed at x 50.
        Assert.Equal(90, arrow.transform.eulerAngles.y, 1f);
        // The heal indicator reads red 0.1 and the clock reads 1. Holding Q drops the clock to 0.1
        // within two frames, and releasing it restores 1.
        Assert.Equal((0.1f, 1f), (I(sg).color.r, clock.color.r));
        Device.Press(KeyCode.Q);
        Engine.Step(2);
        Assert.Equal(0.1f, clock.color.r);
        Device.Release(KeyCode.Q);
        Engine.Step(2);
        Assert.Equal(1, clock.color.r);
    }

    [Fact]
    public void CameraFollowsThePlayer()
    {
        var s = RaceScene.Build();
        var v = s.camera.GetComponent<RacingCamera>().cinemachineVirtualCam;
        Hold(KeyCode.W, 1);
        Assert.Same(s.racer.transform, v.m_Follow);
        // farClipPlane is allowed 4 either side of 201, and the camera trails the racer by 8 to 12
        // units along z.
        Assert.Equal(201, s.camera.GetComponent<Camera>().farClipPlane, 4f);
        Assert.InRange((s.racer.transform.position - Camera.main.transform.position).z, 8, 12);
    }

    [Fact]
    public void CameraDetachesAndGlitchesBackOnRespawn()
    {
        var s = Race();
        var v = s.camera.GetComponent<RacingCamera>().cinemachineVirtualCam;
        var g = s.camera.GetComponent<Colorful.Glitch>().SettingsTearing;
        // KillPlayer drops the follow target but keeps looking at the player. Within three seconds
        // following resumes with a tearing intensity of 1 to 9.5, and 20 frames later the
        // intensity has faded to 0. FinishRace also clears the follow target.
        s.race.GetComponent<Race>().KillPlayer();
        Assert.Null(v.m_Follow);
        Assert.Same(s.player.transform, v.m_LookAt);
        Engine.Run(3);
        Assert.Same(s.racer.transform, v.m_Follow);
        Assert.InRange(g.Intensity, 1, 9.5f);
        Engine.Step(20);
        Assert.Equal(0, g.Intensity);
        RaceManager.ins.FinishRace();
        Assert.Null(v.m_Follow);
    }

    [Fact]
    public void CameraBoostSlowMotionBankAndBump()
    {
        // Seeding Random makes the impact and shake values repeatable between runs.
        Random.InitState(1);
        var s = Race();
        var n = s.camera.GetComponent<Colorful.Negative>();
        Device.Press(KeyCode.W);
        Hold(KeyCode.Space, 1);
        Assert.True(s.camera.GetComponent<Camera>().fieldOfView > 95);
        // Twenty-six frames of Q drive the Negative amount to 1, and 13 frames after release bring
        // it back to 0.
        Device.Press(KeyCode.Q);
        Engine.Step(26);
        Assert.Equal(1, n.Amount);
        Device.Release(KeyCode.Q);
        Engine.Step(13);
        Assert.Equal(0, n.Amount);
        Device.Press(KeyCode.D);
        Engine.Step(20);
        Assert.True(s.vehicle.turnForce > 5);
        Assert.Equal(0, Bump(s), 0.3f);
        // The wall is 50 wide and stands 8 units ahead. Hitting it pushes Bump more than 0.5 away
        // from zero, and it settles back within three seconds.
        RaceScene.Box("Wall", s.player.transform.position + new Vector3(0, 0, 8), new Vector3(50, 9, 1));
        Engine.Step(20);
        Assert.NotEqual(0, Bump(s), 0.5f);
        Engine.Run(3);
        Assert.Equal(0, Bump(s), 0.3f);
    }

    [Fact]
    public void CinematicKeysAndFollowers()
    {
        // F2 moves the transposer offset away from (0, 0, -10) and F1 restores it. After two
        // seconds the SmoothFollow sits within 0.2 of target + (0, 5, -10), and LookAtTheCamera
        // faces the main camera.
        var s = RaceScene.Build();
        s.camera.AddComponent<CinematicCamera>();
        var tp = s.camera.GetComponent<RacingCamera>().cinemachineVirtualCam.GetCinemachineComponent<CinemachineTransposer>();
        var f = new GameObject().AddComponent<SmoothFollow>();
        f.target = s.player.transform;
        var l = new GameObject().AddComponent<LookAtTheCamera>();
        l.transform.position = new Vector3(0, 0, -50);
        Hold(KeyCode.F2, 0.1f);
        Assert.NotEqual(new Vector3(0, 0, -10), tp.m_FollowOffset);
        Hold(KeyCode.F1, 2);
        Assert.Equal(new Vector3(0, 0, -10), tp.m_FollowOffset);
        Assert.True(Vector3.Distance(f.target.position + new Vector3(0, 5, -10), f.transform.position) < 0.2f);
        Assert.Equal((Camera.main.transform.position - l.transform.position).normalized, l.transform.forward);
    }
}
