/*
 * Plays the intro, cutscene, race ending and credits flows and checks their timing by running
 * simulated time to just before and just after each expected change. The constructor makes the
 * scene filler append each loaded scene name to loads, so a test can assert that nothing has
 * loaded yet and then which scene came next. Engine.Load is given a builder that creates the
 * scene's objects.
 */
using System.Collections.Generic;
using Code.Ending;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class EndingCreditsTests : GameTest
{
    readonly List<string> loads = new List<string>();

    /// <summary>
    /// xUnit creates a new instance for every test, so each test gets its own empty list as the
    /// filler.
    /// </summary>
    public EndingCreditsTests()
    {
        Engine.SceneFiller = loads.Add;
    }

    /// <summary>
    /// At 60 fps, 120 frames last 2 seconds. Clips of 999 frames or more skip playOnAwake, so the
    /// 1800-frame, 30-second cutscene waits for the component under test to start it.
    /// </summary>
    static VideoPlayer Video(GameObject g, ulong frames)
    {
        VideoPlayer vp = g.AddComponent<VideoPlayer>();
        vp.clip = new VideoClip { frameCount = frames, frameRate = 60 };
        vp.playOnAwake = frames < 999;
        return vp;
    }

    [Fact]
    public void IntroVideoEndsIntoMainMenu()
    {
        UIIntro i = null;
        Engine.Load("intro", () =>
        {
            i = new GameObject("Intro").AddComponent<UIIntro>();
            i.vp = Video(i.gameObject, 120);
            i.videoHolder = i.gameObject.AddComponent<RawImage>();
            i.fadein = new GameObject("Fade");
            i.fadein.SetActive(false);
        });
        Engine.Run(1.5f);
        Assert.True(i.videoHolder.enabled && !i.fadein.activeSelf);
        Engine.Run(1);
        Assert.True(!i.videoHolder.enabled && i.fadein.activeSelf && loads.Count == 0);
        Engine.Run(1);
        Assert.Equal(new[] { "MainMenu" }, loads);
    }

    [Fact]
    public void VideoEventPlaysLateAndDropsTvEffects()
    {
        VideoPlayerEvent ev = null;
        Engine.Load("cutscene", () =>
        {
            var g = new GameObject("Video", typeof(Menu));
            ev = g.AddComponent<VideoPlayerEvent>();
            ev._VideoPlayer = Video(g, 1800);
            ev.highPass = g.AddComponent<AudioHighPassFilter>();
            ev.rawImage = g.AddComponent<RawImage>();
            ev.TvVignette = g.AddComponent<Colorful.TVVignette>();
            ev.AnalogTv = g.AddComponent<Colorful.AnalogTV>();
        });
        Engine.Run(2.9f);
        Assert.False(ev._VideoPlayer.isPlaying);
        Engine.Run(0.3f);
        Assert.True(ev._VideoPlayer.isPlaying && !ev.rawImage.enabled);
        Engine.Run(0.4f);
        Assert.True(ev.rawImage.enabled);
        Assert.InRange(ev.highPass.cutoffFrequency, 21, 4999);
        Engine.Run(5);
        Assert.Equal(20, ev.highPass.cutoffFrequency);
        Engine.Run(23);
        Assert.True(ev.AnalogTv.enabled && ev.TvVignette.enabled);
        Engine.Run(0.5f);
        Assert.False(ev.AnalogTv.enabled || ev.TvVignette.enabled);
        Assert.Empty(loads);
        Engine.Run(1.5f);
        Assert.Equal("MainMenu", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Creates an Ending object with AudioSource and Menu, gives it a Bg image and a localized Text
    /// as children, then adds EndingText last and hands back both EndingText and the Text.
    /// </summary>
    static EndingText Ending(out Text text)
    {
        var g = new GameObject("Ending", typeof(AudioSource), typeof(Menu));
        new GameObject("Bg", typeof(Image)).transform.SetParent(g.transform);
        text = new GameObject("Text", typeof(LanguageManagerLocalizedText)).AddComponent<Text>();
        text.transform.SetParent(g.transform);
        return g.AddComponent<EndingText>();
    }

    [Fact]
    public void FinishedRaceShowsItsEndingThenCredits()
    {
        RaceScene scene = RaceScene.Build("HW4");
        Ending(out Text text);
        scene.race.name = "Light";
        Hold(KeyCode.W, 3);
        for (int z = 150; z < 500; z += 150)
        {
            scene.player.transform.position = new Vector3(0, 0.5f, z);
            Engine.Step(2);
        }
        Engine.Run(3.1f);
        Assert.Equal("You chose the light.", text.text);
        Engine.Run(22.7f);
        Assert.Empty(loads);
        Engine.Run(0.3f);
        Assert.Equal(new[] { "cutscene_credits" }, loads);
    }

    [Fact]
    public void TimeoutShowsNoEndingAndRestarts()
    {
        RaceScene scene = RaceScene.Build("HW2");
        Ending(out Text text);
        Hold(KeyCode.W, 3);
        scene.racer.timeleft = 0.05f;
        Engine.Run(1.2f);
        Assert.Equal("Out of time.", text.text);
        Engine.Run(10.6f);
        Assert.Empty(loads);
        Engine.Run(0.4f);
        Assert.Equal(new[] { "HW2" }, loads);
    }

    [Fact]
    public void HardcoreEndingShowsRunAgainstRecord()
    {
        GameObject panel = null;
        Text text = null;
        PlayerPrefs.SetFloat("subtimer_hardcore", 900);
        WaveRider.hardcore = true;
        Engine.Load("cutscene_ending_hardcore", () =>
        {
            new GameObject("Managers", typeof(TimesManager), typeof(LanguageManager));
            Ending(out text).hardcoreBestTimeUi = panel = new GameObject("Record");
            new GameObject("Title").transform.SetParent(panel.transform);
            new GameObject("Value", typeof(Text)).transform.SetParent(panel.transform);
            panel.SetActive(false);
        });
        // The timed run is the two seconds between BeginTimer and SaveTimer.
        TimesManager.ins.BeginTimer();
        Engine.Run(2);
        TimesManager.ins.SaveTimer();
        float run = TimesManager.ins.getSubtimer("hardcore").time;
        Engine.Run(1.2f);
        Assert.Equal("You made it, the hard way.", text.text);
        Engine.Run(28.5f);
        Assert.False(panel.activeSelf);
        Engine.Run(0.5f);
        Assert.True(panel.activeSelf);
        Assert.Equal((run - 900).ToString("00.00") + " seconds faster", panel.GetComponentInChildren<Text>().text);
        Assert.Equal(run, PlayerPrefs.GetFloat("subtimer_hardcore"));
    }

    [Fact]
    public void CreditsShowEachRoleInTurn()
    {
        var boxes = new Text[2];
        var masks = new Image[2];
        Engine.Load("cutscene_credits", () =>
        {
            new GameObject("Lang", typeof(LanguageManager));
            Credits c = new GameObject("Credits").AddComponent<Credits>();
            for (int i = 0; i < 2; i++)
            {
                masks[i] = new GameObject("Mask").AddComponent<Image>();
                boxes[i] = new GameObject("Box").AddComponent<Text>();
                boxes[i].transform.SetParent(masks[i].transform);
            }
            // Binding flags 36 are Instance plus NonPublic, which reach the non-public textBoxes
            // field.
            typeof(Credits).GetField("textBoxes", (System.Reflection.BindingFlags)36).SetValue(c, boxes);
            c.Roles = new List<Credits.Role>
            {
                new Credits.Role { Name = "music", People = new[] { "Ana", "Bo" } },
                new Credits.Role { Name = "Thanks", People = new[] { "players" }, PeopleLocalized = true },
                new Credits.Role { Name = "music", People = new[] { "Cy" } },
            };
        });
        Engine.Run(9.9f);
        Assert.Empty(boxes[0].text);
        Engine.Run(0.5f);
        Assert.Equal("<b><color=\"#FF52D8\">Music</color></b>\n<color=\"#00D3FF\">Ana\nBo</color>", boxes[0].text);
        Engine.Run(1);
        Assert.Equal(1, masks[0].fillAmount);
        Engine.Run(5);
        Assert.Equal(0, masks[0].fillAmount);
        Engine.Run(4);
        Assert.Matches(">Thanks<.*\n.*>Everyone who played<", boxes[1].text);
        Engine.Run(10);
        Assert.EndsWith(">Cy</color>", boxes[0].text);
        string shown = boxes[0].text + boxes[1].text;
        Engine.Run(20);
        Assert.Equal(shown, boxes[0].text + boxes[1].text);
    }
}
