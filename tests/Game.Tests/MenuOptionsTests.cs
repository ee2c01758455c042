/*
 * Exercises menu and option components: the options menu labels and saved prefs, audio mixer
 * sliders, the car selector with its diagonal bars, show-room rider cycling, the data eraser, the
 * remapper, and fade-in, any-button and focus helpers. Make puts each component on a new object
 * named UI that carries a RectTransform. Options loads a scene holding a LanguageManager, an
 * EventSystem and a fully wired options menu, then runs one frame so the menu fills its labels.
 */
using Rewired.UI.ControlMapper;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuOptionsTests : GameTest
{
    static T Make<T>() where T : Component => new GameObject("UI", typeof(RectTransform)).AddComponent<T>();

    /// <summary>
    /// m is assigned inside the load callback and read after one Step.
    /// </summary>
    static UIOptionsMenu Options(string scene)
    {
        UIOptionsMenu m = null;
        Engine.Load(scene, () =>
        {
            Make<LanguageManager>();
            Make<EventSystem>();
            m = Make<UIOptionsMenu>();
            m.eraseDataButton = new GameObject();
            (m.resolutionValue, m.fullScreenValue, m.vsyncValue, m.antialiasingValue, m.reflectionsValue) = (Make<Text>(), Make<Text>(), Make<Text>(), Make<Text>(), Make<Text>());
            (m.aaO, m.aaV, m.aaS) = (new GameObject(), new GameObject(), new GameObject());
        });
        Engine.Step();
        return m;
    }

    [Fact]
    public void OptionsCycleResolutionThenApplyAndSave()
    {
        UIOptionsMenu m = Options("MainMenu");
        Assert.Equal(("1920 x 1080 @ 60Hz", "Yes", "On", "Off"), (m.resolutionValue.text, m.fullScreenValue.text, m.antialiasingValue.text, m.reflectionsValue.text));
        // The erase-data button is active in MainMenu and inactive in HW1.
        Assert.True(m.eraseDataButton.activeSelf);

        // Two cycles from 1920 x 1080 show 1280 x 720 while the screen keeps 1920. Only
        // setResolution applies the new size and saves SCREENWIDTH and SCREENHEIGHT.
        m.CycleResolution();
        m.CycleResolution();
        Assert.Equal(("1280 x 720 @ 60Hz", 1920), (m.resolutionValue.text, Screen.currentResolution.width));
        m.setResolution();
        Assert.Equal((1280, 720, 1280, 720), (Screen.width, Screen.height, PlayerPrefs.GetInt("SCREENWIDTH"), PlayerPrefs.GetInt("SCREENHEIGHT")));
    }

    [Fact]
    public void OptionTogglesAndReflections()
    {
        UIOptionsMenu m = Options("HW1");
        Assert.False(m.eraseDataButton.activeSelf);
        m.ToggleVsync();
        m.ToggleFullscreen();
        // A default of 9 shows whether a key was written. VSYNC is saved as 0 at once, while
        // FULLSCREEN is checked only after setResolution.
        Assert.Equal((0, 0, "No", "No"), (QualitySettings.vSyncCount, PlayerPrefs.GetInt("VSYNC", 9), m.vsyncValue.text, m.fullScreenValue.text));
        m.setResolution();
        Assert.Equal((false, 0), (Screen.fullScreen, PlayerPrefs.GetInt("FULLSCREEN", 9)));

        m.SetAntialiasing(4);
        // Setting 4x updates quality, the AA pref and the label, hides aaS, shows aaV and selects
        // aaO. Toggling the selector afterwards reads Off and stores ANTIALIASING as 0.
        Assert.Equal((4, 4, "4x"), (QualitySettings.antiAliasing, PlayerPrefs.GetInt("AA"), m.antialiasingValue.text));
        Assert.Equal((false, true, m.aaO), (m.aaS.activeSelf, m.aaV.activeSelf, EventSystem.current.currentSelectedGameObject));
        m.ToggleAntialiasingSelector();
        Assert.Equal(("Off", 0), (m.antialiasingValue.text, PlayerPrefs.GetInt("ANTIALIASING", 9)));

        ReflectionProbe probe = Make<ReflectionProbe>();
        string shown = "";
        // Starting from Off, each switch steps through Low, Medium, High and Overkill, enabling
        // the probe and rendering it once per step. The fifth switch returns to Off, disables the
        // probe and leaves its render count at 4.
        for (int i = 0; i < 5; i++)
        {
            m.SwitchScreenspaceReflection();
            shown += m.reflectionsValue.text + probe.enabled + probe.renderCount + " ";
        }
        Assert.Equal("LowTrue1 MediumTrue2 HighTrue3 OverkillTrue4 OffFalse4 ", shown);

        // This probe is created after the loop left reflections Off and gets no render. With
        // REFLECTIONS set to 2, the next one renders once.
        probe = Make<DisableReflectionProbe>().gameObject.AddComponent<ReflectionProbe>();
        Engine.Step();
        PlayerPrefs.SetInt("REFLECTIONS", 2);
        ReflectionProbe on = Make<DisableReflectionProbe>().gameObject.AddComponent<ReflectionProbe>();
        Engine.Step();
        Assert.Equal((0, 1), (probe.renderCount, on.renderCount));
    }

    [Fact]
    public void AudioSettingsAndSlider()
    {
        AudioMixer mixer = new AudioMixer();
        mixer.SetFloat("V_MASTER", -10);
        mixer.SetFloat("V_SOUND", -20);
        mixer.SetFloat("V_MUSIC", -30);
        Make<EventSystem>();
        Slider[] sl = { Make<Slider>(), Make<Slider>(), Make<Slider>() };
        foreach (Slider x in sl)
            x.minValue = -80;
        UIAudioSettings a = Make<UIAudioSettings>();
        a.mixer = mixer;
        (a.sliderMaster, a.sliderSound, a.sliderMusic) = (sl[0], sl[1], sl[2]);
        UISlider s = Make<UISlider>();
        s.sliderAffected = sl[2];
        // One frame copies the mixer values into the sliders.
        Engine.Step();
        Assert.Equal((-10f, -20f, -30f), (sl[0].value, sl[1].value, sl[2].value));

        // A does nothing while no slider is selected. With the UISlider's object selected, five
        // frames of A lower the music slider by 5, from -30 to -35.
        Hold(KeyCode.A, 0.1f);
        Assert.Equal(-30f, sl[2].value);
        EventSystem.current.SetSelectedGameObject(s.gameObject);
        Device.Press(KeyCode.A);
        Engine.Step(5);
        Assert.Equal(-35f, sl[2].value);

        // SetValue writes the slider to the chosen mixer parameter and to PlayerPrefs.
        // SaveSettings stores the other two values.
        a.SetMixer("V_MUSIC");
        a.SetValue(sl[2]);
        mixer.GetFloat("V_MUSIC", out float music);
        Assert.Equal((-35f, -35f), (music, PlayerPrefs.GetFloat("V_MUSIC")));
        a.SaveSettings();
        Assert.Equal((-10f, -20f), (PlayerPrefs.GetFloat("V_MASTER"), PlayerPrefs.GetFloat("V_SOUND")));
    }

    [Fact]
    public void CarSelectorAndDiagBars()
    {
        int selected = 0, cancelled = 0;
        UIDiagBars bars = Make<UIDiagBars>();
        Image[] b = bars.bars = new[] { Make<Image>(), Make<Image>(), Make<Image>() };
        UICarSelector sel = Make<UICarSelector>();
        sel.transitionalDiagonalBars = bars;
        GameObject[] c = sel.MagazineCrops = new[] { Make<UIKeepCentered>().gameObject, Make<UIKeepCentered>().gameObject, Make<UIKeepCentered>().gameObject };
        sel.OnCarSelected.AddListener(() => selected++);
        sel.OnCarSelectionCancel.AddListener(() => cancelled++);
        // Only the first crop starts visible.
        Engine.Step();
        Assert.Equal((true, false), (c[0].activeSelf, c[1].activeSelf));

        // Left wraps from crop 0 to crop 2, which starts offset past -10 and slides in. Holding
        // left further steps again to crop 1, which settles between -1 and 0. Two NextCar calls
        // then wrap 1 → 2 → 0.
        Device.Press(KeyCode.LeftArrow);
        Engine.Run(0.5f);
        Assert.Equal((true, false, true), (c[2].activeSelf, c[0].activeSelf, c[2].transform.localPosition.x < -10));
        Engine.Run(0.3f);
        Device.Release(KeyCode.LeftArrow);
        Engine.Run(1);
        Assert.Equal((true, false), (c[1].activeSelf, c[2].activeSelf));
        Assert.InRange(c[1].transform.localPosition.x, -1, 0);
        sel.NextCar();
        sel.NextCar();
        Assert.True(c[0].activeSelf);

        // While the bars animate to zero, Return selects nothing. The bars empty in order, bar 0
        // first, and a later bar keeps more fill.
        bars.AnimateToZero();
        Hold(KeyCode.Return, 0.15f);
        Assert.Equal((0, 0f, true), (selected, b[0].fillAmount, b[1].fillAmount > 0 && b[2].fillAmount > b[1].fillAmount));
        Engine.Run(0.2f);
        Assert.Equal((0f, true), (b[2].fillAmount, bars.isAnimating));
        Engine.Run(0.1f);
        Hold(KeyCode.Return, 0.1f);
        Hold(KeyCode.Backspace, 0.1f);
        // Once the animation has ended, Return selects once and Backspace cancels once.
        Assert.Equal((false, 1, 1), (bars.isAnimating, selected, cancelled));
    }

    [Fact]
    public void ShowRoomAndTextScroll()
    {
        PlayerPrefs.SetString("selectedRider", "round");
        string Saved() => PlayerPrefs.GetString("selectedRider");
        UITextScroll scroll = Make<UITextScroll>();
        UIShowRoom room = Make<UIShowRoom>();
        room.nameText = Make<Text>();
        room.storyText = scroll.gameObject.AddComponent<Text>();
        string[] h = { "mentality", "muscle", "round", "aero" };
        room.riders = System.Array.ConvertAll(h, x => new RiderData { Handle = x, Name = "N" + x, Backstory = "S" + x });
        (room.mainMenuObjects, room.showRoomObjects) = (new[] { new GameObject() }, new[] { room.gameObject });
        room.mainMenuObjects[0].SetActive(false);
        Engine.Step();
        // The stored rider round is shown first. The story text starts with the scroller at x 50
        // and scrolls to between -2 and 0 within a second.
        Assert.Equal(("Nround", "Sround", 50f), (room.nameText.text, room.storyText.text, scroll.initpos.x));
        Engine.Run(1);
        Assert.InRange(scroll.transform.position.x, -2, 0);

        // An axis of 0.9 held for 0.7 seconds does not change the rider, but an axis of 1 moves
        // forward to aero and restarts the scroll beyond x 30. Right then wraps aero → mentality,
        // and left goes back.
        Device.SetAxis("Horizontal", 0.9f);
        Engine.Run(0.7f);
        Assert.Equal("round", Saved());
        Device.SetAxis("Horizontal", 1);
        Engine.Run(0.3f);
        Device.SetAxis("Horizontal", 0);
        Assert.Equal(("aero", "Naero", true), (Saved(), room.nameText.text, scroll.transform.position.x > 30));
        Engine.Run(0.6f);
        Hold(KeyCode.RightArrow, 0.3f);
        Assert.Equal("mentality", Saved());
        Engine.Run(0.6f);
        Hold(KeyCode.LeftArrow, 0.3f);
        Assert.Equal("aero", Saved());

        // Backspace leaves the show room and reactivates the main menu objects.
        Hold(KeyCode.Backspace, 0.1f);
        Assert.Equal((true, false), (room.mainMenuObjects[0].activeSelf, room.gameObject.activeSelf));
    }

    [Fact]
    public void DataEraserClearsTimesAndLoadsIntro()
    {
        Engine.Load("MainMenu", () =>
        {
            Make<TimesManager>();
            Make<DataEraser>().gameObject.AddComponent<Menu>();
        });
        PlayerPrefs.SetFloat("besttime_HW1", 80);
        // EraseAll loads IntroScreen even with timeScale at 0, resets timeScale to 1, and deletes
        // the best time.
        Time.timeScale = 0;
        Object.FindObjectOfType<DataEraser>().EraseAll();
        Assert.Equal(("IntroScreen", 1f, false), (SceneManager.GetActiveScene().name, Time.timeScale, PlayerPrefs.HasKey("besttime_HW1")));
    }

    [Fact]
    public void RemapperHidesObjectWhileOpen()
    {
        ControlMapper mapper = Make<ControlMapper>();
        mapper.gameObject.SetActive(false);
        UIRemapper r = Make<UIRemapper>();
        (r.tag, r.remapperUI) = ("RewiredInput", mapper);
        mapper.onScreenClosed.AddListener(r.RemapperClosed);
        UIRemapperFunctions f = Make<UIRemapperFunctions>();
        GameObject options = new GameObject();
        f.SetObject(options);
        // Opening the mapper hides the options object. Close fires onScreenClosed, whose
        // RemapperClosed listener shows the options object again.
        f.OpenScreen();
        Assert.Equal((true, false), (mapper.isOpen, options.activeSelf));
        mapper.Close();
        Assert.True(options.activeSelf);
    }

    [Fact]
    public void FadeInAnyButtonAndFocus()
    {
        Image fade = Make<UIFadeIn>().gameObject.AddComponent<Image>();
        int pressed = 0;
        Make<UIAnyButtonDetector>().OnAnyButtonPressed.AddListener(() => pressed++);
        Make<EventSystem>();
        Button b = Make<UIFocusMe>().gameObject.AddComponent<Button>();
        b.Select();
        Engine.Step();
        // The fade starts opaque and is clear by 4.1 seconds.
        Assert.Equal(1f, fade.color.a);
        Engine.Run(4.1f);
        Assert.Equal(0f, fade.color.a);

        Hold(KeyCode.Q, 0.5f);
        Hold(KeyCode.Return, 0.1f);
        // Q and Return each count as a press. After the selection is cleared, UIFocusMe reselects
        // its button within a frame.
        Assert.Equal((2, b.gameObject), (pressed, EventSystem.current.currentSelectedGameObject));
        EventSystem.current.SetSelectedGameObject(null);
        Engine.Step();
        Assert.Same(b.gameObject, EventSystem.current.currentSelectedGameObject);
    }
}
