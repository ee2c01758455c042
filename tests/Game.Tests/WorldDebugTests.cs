/*
 * Covers world and debug components: the day/night cycle with the HW4 night effects, animated
 * props, activation chains driven by triggers and keys, editor cheats, an in-game console and a
 * scroll-wheel time scale control. Prop makes an object with a MeshRenderer holding a new shared
 * material and adds the component under test, and Cycle builds a DayNightCycle on top of it.
 * Dispose resets the static editor flag and build scene list that several tests change.
 */
using System;
using System.Collections.Generic;
using Aura2API;
using Colorful;
using HeathenEngineering.Scriptable;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static DayNightCycle.DayNightState;

public class WorldDebugTests : GameTest, IDisposable
{
    public void Dispose()
    {
        Application.isEditor = false;
        Engine.BuildScenes.Clear();
    }

    static void Tap(KeyCode k)
    {
        Engine.Step();
        // Stepping before the hold leaves a frame without the key, so consecutive taps read as
        // separate presses.
        Hold(k, 0.03f);
    }

    static T Prop<T>(out Material m) where T : Component
    {
        var g = new GameObject();
        // The material comes back through out so tests can read the values the component writes
        // into it.
        m = g.AddComponent<MeshRenderer>().sharedMaterial = new Material();
        return g.AddComponent<T>();
    }

    static DayNightCycle Cycle(float sunX)
    {
        var c = Prop<DayNightCycle>(out var water);
        c.sun = new GameObject("Sun").AddComponent<Light>().transform;
        c.sun.eulerAngles = new Vector3(sunX, 0, 0);
        c.dayNightSpeed = 60;
        c.waterMaterial = water;
        // Both cloud references point at the cycle's own object, so the cloud colour is read from
        // its renderer.
        c.lowClouds = c.highClouds = c.gameObject;
        return c;
    }

    [Fact]
    public void Hw4RaceTurnsTheSunToMidnightEffects()
    {
        var s = RaceScene.Build("HW4");
        var aura = s.camera.AddComponent<AuraCamera>().frustumSettings.baseSettings;
        Behaviour[] fx = { s.camera.AddComponent<Convolution3x3>(), s.camera.AddComponent<WaveDistortion>(), s.camera.AddComponent<VintageFast>(), s.camera.AddComponent<AnalogTV>() };
        var head = new GameObject("Light") { tag = "Headlights" }.AddComponent<Light>();
        head.enabled = false;
        // The cycle starts disabled; until the race starts the HW4 effects must leave the water
        // intensity at 1 and the aura density and camera effects off.
        var c = Cycle(150);
        c.enabled = false;
        var w = c.gameObject;
        var on = w.AddComponent<HW4Effects>().OnEffectsEnabled;
        var amb = w.AddComponent<ChangeAmbientLighting>();
        var sky = w.AddComponent<SetSkybox>();
        amb.c = Color.blue;
        sky.toSkybox = new Material();
        on.AddListener(w.AddComponent<FogController>().EnableFog);
        on.AddListener(amb.SwitchAmbientColorToC);
        on.AddListener(sky.SetSkyboxNow);
        Engine.Step(60);
        Assert.Equal(1, c.waterMaterial.GetFloat("_AlbedoIntensity"));
        Assert.False(aura.useDensity || fx[0].enabled || c.enabled);

        // Entering the starter enables the cycle; stepping continues until Midnight, with a
        // 9-second cap so the loop always ends.
        s.player.transform.position = new Vector3(0, 0.5f, 30);
        Engine.Step(3);
        Assert.True(c.enabled);
        while (DayNightCycle.dayNightState != Midnight && Time.time < 9)
            Engine.Step();
        Assert.InRange(c.sun.GetComponent<Light>().intensity, 0, 0.1f);
        Assert.InRange(c.waterMaterial.GetFloat("_ReflectionSaturation"), -1.2f, -1.08f);
        Assert.InRange(c.GetComponent<MeshRenderer>().material.GetColor("_CloudColor").a, -1, -0.9f);
        Assert.InRange(s.camera.GetComponent<Camera>().farClipPlane, 0.3f, 10);
        Assert.All(fx, f => Assert.True(f.enabled));
        Assert.True(head.enabled && aura.useDensity && RenderSettings.fog && !c.enabled);
        Assert.Equal((0.15f, Color.blue, sky.toSkybox), (aura.density, RenderSettings.ambientLight, RenderSettings.skybox));
    }

    [Fact]
    public void HeadlightsFlipAtNightAndDay()
    {
        var head = new GameObject("Light").AddComponent<Light>();
        head.enabled = false;
        // A sun at 300 degrees reads as Night on the first step and turns the headlights on; 1.2
        // seconds later it is Day, the headlights are off and the sun is at 0.8.
        var c = Cycle(300);
        c.headlights.Add(head);
        Engine.Step();
        Assert.True(head.enabled && DayNightCycle.dayNightState == Night);
        Engine.Run(1.2f);
        Assert.False(head.enabled || DayNightCycle.dayNightState != Day);
        Assert.Equal(0.8f, c.sun.GetComponent<Light>().intensity);
    }

    [Fact]
    public void PropsMoveAndGlowOverTime()
    {
        var dissolve = Prop<DissolveSphere>(out _);
        var reduce = Prop<EmissiveReduce>(out var red);
        var sway = Prop<GentleSway>(out _);
        sway.forceX = 2;
        var mover = Prop<PositionTranslate>(out _);
        mover.transform.eulerAngles = new Vector3(0, 0, -90);
        var seq = Prop<SpriteSequence>(out _);
        Sprite[] sprites = { new Sprite(), new Sprite(), new Sprite() };
        seq.sprites = sprites;
        seq.framesPerSecond = 3;
        seq.image = seq.gameObject.AddComponent<Image>();
        var rect = seq.image.rectTransform;
        rect.anchoredPosition = new Vector2(100, 50);
        seq.gameObject.AddComponent<UIShake>();
        // Sixty frames in total, with MaxIntensity between the two halves. Afterward the
        // three-frame sprite sequence shows its last sprite, and ten more frames wrap it back to
        // the first.
        Engine.Step(30);
        reduce.MaxIntensity();
        Engine.Step(30);

        Assert.Equal(0.92f, dissolve.GetComponent<MeshRenderer>().material.GetFloat("_DissolveAmount"), 2);
        Assert.Equal(0.5f, red.GetColor("_EmissionColor").g, 2);
        Assert.Equal(1.68f, sway.transform.eulerAngles.x, 2);
        Assert.Equal(0.84f, sway.transform.eulerAngles.z, 2);
        Assert.Equal(10, mover.transform.position.x, 2);
        Assert.Same(sprites[2], seq.image.sprite);
        // UIShake keeps x within 15 of 100 and never moves y.
        Assert.InRange(rect.anchoredPosition.x, 85, 115);
        Assert.Equal(50, rect.anchoredPosition.y);
        Engine.Step(10);
        Assert.Same(sprites[0], seq.image.sprite);
    }

    [Fact]
    public void PlayerTriggerAndKeyDriveTheSceneEvents()
    {
        // The player has no gravity, so it stays where it is placed until moved into the door
        // trigger at the origin.
        var player = RaceScene.Box("Player", new Vector3(0, 0, -10), Vector3.one, false, null, "Player");
        player.AddComponent<Rigidbody>().useGravity = false;
        GameObject[] rooms = { new GameObject("A"), new GameObject("B"), new GameObject("Gate") };
        var cycler = Prop<GameobjectCycler>(out _);
        cycler.elements = rooms[..2];
        var events = rooms[2].AddComponent<ActivationEvents>();
        rooms[1].SetActive(false);
        rooms[2].SetActive(false);
        int off = 0;
        events.OnEnabled.AddListener(cycler.EnableNext);
        events.OnDisabled.AddListener(() => off++);
        var door = RaceScene.Box("Door", Vector3.zero, new Vector3(4, 4, 4), true);
        door.AddComponent<ActivateObjectWhenTriggered>().objectToActivate = rooms[2];
        var multi = Prop<MultiActivator>(out _);
        multi.handlesTheseGameobjects = new[] { rooms[2], rooms[0] };
        var relay = Prop<ActivatedRelay>(out _);
        relay.locked = false;
        var colour = ScriptableObject.CreateInstance<ColorVariable>();
        relay.OnSetOffWhileActivated.AddListener(() => relay.gameObject.AddComponent<HeathenEngineering.Tools.Demo.ExampleDemo_RandomizeColor>().RandomizeColor(colour));
        relay.OnSetOffWhileDeactivated.AddListener(multi.EnableAll);
        var key = Prop<OnKeyPressEvent>(out _);
        key.key = KeyCode.Return;
        key.pressEvent.AddListener(multi.DisableAll);
        key.pressEvent.AddListener(relay.SetOff);
        Engine.Step();
        // Entering the door activates Gate, whose OnEnabled advances the cycler to B; the door is
        // expected to be destroyed afterwards.
        player.transform.position = Vector3.zero;
        Engine.Step(2);
        Assert.True(rooms[2].activeSelf && rooms[1].activeSelf && door == null);

        // Return runs DisableAll first, hiding Gate and A, then SetOff on the active relay, which
        // randomizes the colour and locks the relay. Hiding Gate counts one OnDisabled.
        Hold(KeyCode.Return, 0.5f);
        Assert.False(rooms[2].activeSelf || rooms[0].activeSelf);
        Color c = colour.Value;
        Assert.Equal((1, 1f, true), (off, c.a, relay.locked));
        Assert.InRange(Mathf.Max(c.r, Mathf.Max(c.g, c.b)), 0, 0.9999f);
        // Unlocked and deactivated, the relay takes its deactivated branch on the next Return, and
        // EnableAll undoes the DisableAll that ran just before it; the colour is left unchanged.
        relay.locked = false;
        relay.gameObject.SetActive(false);
        Tap(KeyCode.Return);
        Assert.True(rooms[2].activeSelf && rooms[0].activeSelf);
        Assert.Equal((1, c), (cycler.element, colour.Value));
    }

    [Fact]
    public void EditorCheatsDriveTheRaceAndTheScenes()
    {
        // Build indices are MainMenu 0, HW1 1 and HW2 2; each load is recorded and given a new
        // Cheats, so keys keep working in the new scene.
        Application.isEditor = true;
        Engine.BuildScenes.AddRange(new[] { "MainMenu", "HW1", "HW2" });
        var loads = new List<string>();
        Engine.SceneFiller = n => { loads.Add(n); Prop<Cheats>(out _); };
        var s = RaceScene.Build();
        s.managers.AddComponent<Cheats>();
        var hud = new GameObject("HUD") { tag = "UI" }.AddComponent<Canvas>();
        s.player.transform.position = new Vector3(0, 0.5f, 30);
        Engine.Step(3);

        // LeftAlt stays held as the modifier. U hides the HUD canvas, and Alpha0 toggles time
        // scale to 0 and back to 1. O then finishes the race.
        Device.Press(KeyCode.LeftAlt);
        Tap(KeyCode.U);
        Tap(KeyCode.Alpha0);
        Assert.Equal((false, 0f), (hud.enabled, Time.timeScale));
        Tap(KeyCode.Alpha0);
        Tap(KeyCode.O);
        Assert.Equal((1f, "Race completed!"), (Time.timeScale, s.notification.text));
        foreach (var k in new[] { KeyCode.Alpha2, KeyCode.Alpha1, KeyCode.R, KeyCode.Alpha1, KeyCode.M })
            Tap(k);
        Assert.Equal(new[] { "HW2", "HW1", "HW1", "MainMenu", "MainMenu" }, loads);
    }

    [Fact]
    public void PlayerBuildIgnoresCheatsAndTheConsoleShowsTheirErrors()
    {
        // Outside the editor the cheat key leaves time scale untouched; once isEditor is set, the
        // same key resets it to 1.
        Engine.BuildScenes.Add("MainMenu");
        Engine.Load("MainMenu", () => Prop<Cheats>(out _));
        var console = Prop<HeathenEngineering.UIX.Console>(out _);
        console.text = Prop<Text>(out _);
        console.scrollRect = console.gameObject.AddComponent<ScrollRect>();
        console.maxLines = 2;
        Time.timeScale = 0.5f;
        Device.Press(KeyCode.LeftAlt);
        Tap(KeyCode.Alpha0);
        Assert.Equal(0.5f, Time.timeScale);
        Application.isEditor = true;
        Tap(KeyCode.Alpha0);
        Assert.Equal(1, Time.timeScale);

        // With maxLines 2, the console must end up holding the colour-tagged warning and the
        // failed scene load error, scrolled to the bottom.
        Debug.Log("one");
        Debug.LogWarning("two");
        Tap(KeyCode.Alpha1);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal("<color=#FFEB04>two</color>\n<color=#FF0000>Scene with build index -1 couldn't be loaded</color>", console.text.text);
        Assert.Equal(0, console.scrollRect.verticalNormalizedPosition);
    }

    [Fact]
    public void MouseWheelStepsTimeScaleWithinItsBounds()
    {
        var text = Prop<TextMeshProUGUI>(out _);
        text.gameObject.AddComponent<AdjustTimeScale>();
        // The wheel axis stays set for the given number of frames. Three steps down take the scale
        // from 1 to 0.7, and fixedDeltaTime follows as 0.02 × 0.7 = 0.014. Further scrolling is
        // clamped at 0.2 and 1.
        void Scroll(float v, int frames)
        {
            Device.SetAxis("Mouse ScrollWheel", v);
            Engine.Step(frames);
        }
        Scroll(-1, 3);
        Assert.Equal((0.014f, "Time Scale : 0.7"), ((float)Math.Round(Time.fixedDeltaTime, 4), text.text));
        Scroll(-1, 20);
        Assert.Equal("Time Scale : 0.2", text.text);
        Scroll(1, 20);
        Assert.Equal((0.02f, "Time Scale : 1"), (Time.fixedDeltaTime, text.text));
    }
}
