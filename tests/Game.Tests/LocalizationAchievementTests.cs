/*
 * Checks localized menu text and Steam achievement unlocking. Menu loads MainMenu with a
 * LanguageManager set to one language, a tooltip and a ControlMapper, and Select points the
 * EventSystem at a fresh object with a level-like name. For achievements, Steam adds a
 * SteamManager with WaveRiderSteamworks, setting its private DEBUG_MODE by reflection. Load
 * installs Engine.SceneFiller so that SceneManager.LoadScene builds a named RaceScene into s, and
 * Finish then marks that race current and finishes it. Has reads unlock flags from the
 * SteamUserStats that GameTest resets, and StoreCount counts the stores.
 */
using HeathenEngineering.SteamApi.Foundation;
using Rewired.UI.ControlMapper;
using System.Reflection;
using Steamworks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static SteamAchievements.Achievement;

public class LocalizationAchievementTests : GameTest
{
    Text tip;
    ControlMapper mapper;
    EventSystem events;
    RaceScene s;
    /// <summary>
    /// The mapper starts with this instance, so Same and NotSame show whether a language switch
    /// replaced it.
    /// </summary>
    LanguageData english = new LanguageData();

    void Menu(string language)
    {
        Engine.Load("MainMenu", () =>
        {
            new GameObject("Managers").AddComponent<LanguageManager>().currentLanguage = language;
            events = new GameObject("EventSystem").AddComponent<EventSystem>();
            tip = new GameObject("Tooltip", typeof(LanguageManagerLocalizedText)).AddComponent<Text>();
            tip.gameObject.AddComponent<LevelSelectTooltip>();
            mapper = new GameObject("ControlMapper").AddComponent<ControlMapper>();
            mapper.language = english;
            mapper.gameObject.AddComponent<LocalizedControlRemapper>().spanish = new LanguageData();
        });
    }

    void Select(string name)
    {
        // Only the name of the selected object matters, and null clears the selection. The two
        // frames let the tooltip react.
        events.SetSelectedGameObject(name == null ? null : new GameObject(name));
        Engine.Step(2);
    }

    static void Steam(bool debug = false)
    {
        GameObject g = new GameObject("SteamManager", typeof(SteamManager));
        // The flag is written right after AddComponent and before the two frames run.
        typeof(WaveRiderSteamworks).GetField("DEBUG_MODE", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(g.AddComponent<WaveRiderSteamworks>(), debug);
        Engine.Step(2);
    }

    /// <summary>
    /// Returns true only when the lookup succeeds and the achievement is set.
    /// </summary>
    static bool Has(SteamAchievements.Achievement a) => SteamUserStats.GetAchievement(a.ToString(), out bool got) && got;

    void Load(string scene, string race = "Race")
    {
        // The filler has to be installed before LoadScene, because the next line already reads
        // s.race from the scene the filler built. Race names such as Dark or Light are passed
        // through the race parameter.
        Engine.SceneFiller = n => s = RaceScene.Build(n);
        SceneManager.LoadScene(scene);
        s.race.name = race;
        Engine.Step(1);
    }

    void Finish(string scene)
    {
        Load(scene);
        RaceManager.currentRace = s.race;
        s.race.GetComponent<Race>().FinishRace();
    }

    void Touch(GameObject g)
    {
        // The object is moved onto the player and two frames run, so the contact registers before
        // anything is asserted.
        g.transform.position = s.player.transform.position;
        Engine.Step(2);
    }

    [Fact]
    public void SpanishMenuShowsTheSelectedHintAndGivesTheMapperSpanish()
    {
        // With Spanish selected, the HW3 hint comes out in Spanish and the mapper's language
        // object is replaced.
        Menu("spanish");
        Select("HW3");
        Assert.Equal("Carrera tres: cuidado con el tráfico.", tip.text);
        Assert.NotSame(english, mapper.language);
    }

    [Fact]
    public void TooltipKeepsItsHintOtherwiseAndEveryKeyHasAString()
    {
        Menu("english");
        // Selecting Options and then clearing the selection keeps the SPEEDRUN hint. Every listed
        // key must then resolve in both languages.
        Select("SPEEDRUN");
        Select("Options");
        Select(null);
        Assert.Equal("Every race in one run. No respawns.", tip.text);
        Assert.Same(english, mapper.language);
        string keys = "on,off,true,false,aa0,aa1,reflections0,reflections1,reflections2,reflections3,reflections4,raceStart,laptime,checktime,time_best,time_time,secondsSlower,secondsFaster,end_none,end_hardcore,end_dark,end_light,hint_HW1,hint_HW2,hint_HW3,hint_HW4,hint_hardcore,hint_tutorial";
        foreach (string language in new[] { "spanish", "english" })
        {
            LanguageManager.ins.currentLanguage = language;
            foreach (string key in keys.Split(','))
                Assert.NotNull(LanguageManager.ins.Get(key, null));
        }
        Assert.Equal("Race start!", LanguageManager.ins.Get("raceStart"));
        // An unknown key comes back as the key itself when no fallback is given, and as the
        // fallback when one is.
        Assert.Equal("cred_nobody", LanguageManager.ins.Get("cred_nobody"));
        Assert.Equal("", LanguageManager.ins.Get("cred_nobody", ""));
    }

    [Fact]
    public void WinningARaceSignedInUnlocksItsWin()
    {
        // Twenty seconds of W win HW1 while signed in. Because carDamaged is false after GameTest,
        // both the win and the damageless achievements unlock, aero_HW1 is saved, and exactly two
        // stores occur.
        s = RaceScene.Build("HW1");
        PlayerPrefs.SetString("selectedRider", "aero");
        Steam();
        Hold(KeyCode.W, 20);
        Assert.NotNull(SteamManager.Instance.transform.Find("SteamAchievementsManager"));
        Assert.True(Has(ACH_WIN_HW1) && Has(ACH_DAMAGELESS));
        Assert.Equal(1, PlayerPrefs.GetInt("aero_HW1"));
        Assert.Equal(2, SteamUserStats.StoreCount);
    }

    [Fact]
    public void SignedOutMakesNoManagerAndDirtyScriptsLogBoth()
    {
        // WaveRiderSteamworks is created with no SteamManager, which leaves
        // SteamAchievements.Instance unset. Script A, whose Id 7 matches the persona name given to
        // CSteamID 7, logs that name twice. Script B, with Id 8, logs only an empty raw name.
        string logs = "";
        Application.LogCallback log = (m, st, t) => logs += m + "|";
        Application.logMessageReceived += log;
        new GameObject("W", typeof(WaveRiderSteamworks));
        Engine.Step(2);
        new GameObject("F", typeof(SteamworksFoundationManager));
        SteamFriends.SetFriendPersonaName(new CSteamID(7), "Rin");
        Engine.Load("Test", () =>
        {
            new GameObject("A").AddComponent<DirtyTestScripts>().Id = 7;
            new GameObject("B").AddComponent<DirtyTestScripts>().Id = 8;
        });
        Application.logMessageReceived -= log;
        Assert.True(SteamAchievements.Instance == null);
        Assert.Equal("Raw API User name: Rin|User Data display name: Rin|Raw API User name: |", logs);
    }

    [Fact]
    public void WinsUnlockPerSceneAndEveryCarNeedsAllRiders()
    {
        // Setup: the other three riders have won every highway except round on HW2, aero is
        // selected, and HW2 has a saved best of 99. A damaged car blocks the damageless
        // achievement, and finishing cutscene_ending here stores nothing.
        Steam();
        PlayerPrefs.SetString("selectedRider", "aero");
        PlayerPrefs.SetFloat("besttime_HW2", 99);
        string[] hws = { "HW1", "HW2", "HW3", "HW4" };
        foreach (string rider in new[] { "mentality", "muscle", "round" })
            foreach (string hw in hws)
                PlayerPrefs.SetInt(rider + "_" + hw, rider == "round" && hw == "HW2" ? 0 : 1);
        RaceManager.carDamaged = true;
        Finish("cutscene_ending");
        Assert.Equal(0, SteamUserStats.StoreCount);
        foreach (string hw in hws)
            Finish(hw);
        Assert.True(Has(ACH_WIN_HW1) && Has(ACH_WIN_HW2) && Has(ACH_WIN_HW3) && Has(ACH_WIN_HW4) && Has(ACH_BREAK_RECORD));
        Assert.False(Has(ACH_WIN_GAME_EVERYCAR) || Has(ACH_DAMAGELESS));
        // Once round_HW2 is won, finishing HW1 unlocks the every-car achievement. Six stores match
        // the six achievements unlocked so far.
        PlayerPrefs.SetInt("round_HW2", 1);
        Finish("HW1");
        Assert.True(Has(ACH_WIN_GAME_EVERYCAR));
        Assert.Equal(6, SteamUserStats.StoreCount);
        RaceManager.carDamaged = false;
        // An undamaged tutorial finish unlocks tutorial and damageless but not hardcore. The
        // hardcore flag plus cutscene_ending then unlock the hardcore win.
        Finish("Introduction");
        Assert.True(Has(ACH_WIN_TUTORIAL) && Has(ACH_DAMAGELESS) && !Has(ACH_WIN_GAME_HARDCORE));
        WaveRider.hardcore = true;
        Finish("cutscene_ending");
        Assert.True(Has(ACH_WIN_GAME_HARDCORE));
    }

    [Fact]
    public void HazardsAndChoicesUnlockWhereTheirRulesHold()
    {
        Steam();
        // The manager is destroyed and added again, so the second setup has to work on its own.
        Object.Destroy(SteamManager.Instance.gameObject);
        Steam();
        PlayerPrefs.SetInt("ACH_TrafficCrashAmount", 48);
        // Crash builds a car whose body carries the TrafficCar tag and a Rigidbody, drives it into
        // the player, and destroys it.
        void Crash()
        {
            GameObject car = new GameObject("Traffic", typeof(TrafficChild));
            RaceScene.Box("Body", Vector3.zero, new Vector3(2, 1, 4), false, car.transform, "TrafficCar").AddComponent<Rigidbody>();
            Touch(car);
            Object.Destroy(car);
        }
        Load("HW1", "Dark");
        Touch(s.starter);
        Crash();
        Load("HW3", "Light");
        Touch(s.starter);
        Crash();
        // The stored count reads 49 after one crash on HW1 and one on HW3, so only one of them
        // added to the 48. The next HW3 crash unlocks the achievement, and the stored count stays
        // at 49.
        Assert.Equal(49, PlayerPrefs.GetInt("ACH_TrafficCrashAmount"));
        Assert.False(Has(ACH_HIT_CARS_HW3));
        Crash();
        Assert.True(Has(ACH_HIT_CARS_HW3) && Has(ACH_CHOICE_DARK) && Has(ACH_CHOICE_LIGHT));
        Assert.Equal(49, PlayerPrefs.GetInt("ACH_TrafficCrashAmount"));

        GameObject jump = RaceScene.Box("Jump", new Vector3(50, 0, 0), new Vector3(10, 1, 10));
        GameObject road = RaceScene.Box("Road", new Vector3(0, -0.4f, 0), new Vector3(10, 1, 10));
        road.AddComponent<SkippableRoad>().PossibleShortcut = jump;
        // Swapping the positions of the jump and the road, while the scene is still HW3, unlocks
        // the jump achievement.
        Engine.Step(2);
        (jump.transform.position, road.transform.position) = (road.transform.position, jump.transform.position);
        Engine.Step(2);
        Assert.True(Has(ACH_JUMP_HW3));

        GameObject arch = RaceScene.Box("Arch", new Vector3(0, 10, 200), Vector3.one * 4, true);
        arch.AddComponent<Arch>();
        // The player passing the arch scores nothing. A Ball-tagged rigidbody inside it does.
        Touch(arch);
        Assert.False(Has(ACH_SCORE_BALL));
        RaceScene.Box("Ball", arch.transform.position, Vector3.one, false, null, "Ball").AddComponent<Rigidbody>();
        Engine.Step(2);
        Assert.True(Has(ACH_SCORE_BALL));

        void Water() => Touch(RaceScene.Box("Water", Vector3.zero, Vector3.one * 4, true, null, "InstaDeath"));
        // InstaDeath water on HW3 gives no HW4 fall. In hardcore on HW4, after touching the
        // starter, the same water unlocks both the HW4 fall and the hardcore death.
        Water();
        Assert.False(Has(ACH_FALL_HW4));
        WaveRider.hardcore = true;
        Load("HW4");
        Touch(s.starter);
        Water();
        Assert.True(Has(ACH_FALL_HW4) && Has(ACH_DIE_HARDCORE));
    }

    [Fact]
    public void DebugKeysWorkInOrderInADemoWhereEventsUnlockNothing()
    {
        // In demo mode with debug on, finishing HW1 unlocks nothing.
        WaveRider.demo = true;
        Steam(true);
        void Key(KeyCode k)
        {
            Hold(k, 0.05f);
            Engine.Step(1);
        }
        // F1, F1, F2 unlock the tutorial win with three stores. A further F2, F2, F1 still does
        // not unlock the HW1 win.
        Finish("HW1");
        Key(KeyCode.F1);
        Key(KeyCode.F1);
        Key(KeyCode.F2);
        Assert.True(Has(ACH_WIN_TUTORIAL) && !Has(ACH_WIN_HW1));
        Assert.Equal(3, SteamUserStats.StoreCount);
        Key(KeyCode.F2);
        Key(KeyCode.F2);
        Key(KeyCode.F1);
        Assert.True(Has(ACH_WIN_TUTORIAL) && !Has(ACH_WIN_HW1));
    }
}
