/*
 * Tests a lane-dodging minigame built entirely in code. Set writes private instance fields from
 * name and value pairs through reflection. Build loads Minigame with a camera carrying a disabled
 * Glitch, a MinigameAdapter, a kinematic player car with sound, and an enemy template inside an
 * inactive holder. It also adds roads at the given z values and a spawner with a two-second
 * interval. Hud adds the score UI, and the tests drive the car with A and D or call the adapter
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Minigame.Scripts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MinigameTests : GameTest
{
    /// <summary>
    /// Arguments alternate: an even index holds the field name and the next index holds its value.
    /// </summary>
    static void Set(object o, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
            o.GetType().GetField((string)fields[i], BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, fields[i + 1]);
    }

    /// <summary>
    /// 100 samples at 1000 Hz give a 0.1-second clip.
    /// </summary>
    static AudioClip Clip(string name) => AudioClip.Create(name, 100, 1, 1000, false);

    Colorful.Glitch glitch;
    AudioSource carSound;
    Transform car;
    Transform[] roads;

    void Build(float speed, params float[] roadZs)
    {
        Engine.Load("Minigame", () =>
        {
            GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
            cam.AddComponent<Camera>();
            glitch = cam.AddComponent<Colorful.Glitch>();
            glitch.enabled = false;
            new GameObject("Adapter").AddComponent<MinigameAdapter>();

            // The car starts at x -100 in the left lane, z -5, which matches roadLeft.
            car = RaceScene.Box("Car", new Vector3(-100, 0, -5), new Vector3(10, 4, 4), true).transform;
            car.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            carSound = car.gameObject.AddComponent<AudioSource>();
            Set(car.gameObject.AddComponent<CarController>(), "moveSound", Clip("move"), "roadLeft", -5f, "roadRight", 5f, "speedTurn", 0.1f);

            GameObject prefabs = new GameObject("Prefabs");
            // The inactive holder keeps the enemy template out of play.
            prefabs.SetActive(false);
            GameObject enemy = RaceScene.Box("Enemy", Vector3.zero, new Vector3(4, 4, 4), false, prefabs.transform);
            // Equal minimum and maximum fix the enemy speed exactly.
            Set(enemy.AddComponent<EnemyCarController>(), "minimumSpeed", speed, "maximumSpeed", speed);

            // Spawned enemies become children of a road, so childCount counts the cars on it.
            roads = roadZs.Select(z => new GameObject("Road") { transform = { position = new Vector3(0, 0, z) } }.transform).ToArray();
            Set(new GameObject("Spawner").AddComponent<CarSpawner>(), "spawnSeconds", 2, "car", enemy, "roads", roads);
        });
    }

    Text score, high;

    void Hud() => Engine.Load("Minigame", () =>
    {
        GameObject g = new GameObject("UI");
        g.AddComponent<AudioSource>();
        UI ui = g.AddComponent<UI>();
        ui.win = Clip("win");
        ui.lose = Clip("lose");
        Set(ui, "scoreText", score = new GameObject("Score").AddComponent<Text>(), "highScoreText", high = new GameObject("High").AddComponent<Text>());
    });

    [Fact]
    public void PassedCarsScoreAndACrashResetsTheScoreAndGlitches()
    {
        // Steering D into the only road at z 5 collides within about 2.5 seconds. That enables the
        // glitch and leaves both score and high score at 0, and the glitch is off again 0.6
        // seconds later.
        Build(300, 5);
        Hud();
        Hold(KeyCode.D, 0.2f);
        Engine.Run(2.3f);
        Assert.True(glitch.enabled);
        Assert.Equal(("0000", "0000", 0), (score.text, high.text, PlayerPrefs.GetInt("MiniGame_HighScore")));
        Engine.Run(0.6f);
        Assert.False(glitch.enabled);

        // In the left lane, two passes score 0002 and save a high score of 2. Crashing again
        // zeroes the score but keeps the high score.
        Hold(KeyCode.A, 0.2f);
        Engine.Run(3.8f);
        Assert.Equal(("0002", "0002", 2), (score.text, high.text, PlayerPrefs.GetInt("MiniGame_HighScore")));
        Hold(KeyCode.D, 0.2f);
        Engine.Run(1.2f);
        Assert.Equal(("0000", "0002"), (score.text, high.text));
    }

    [Fact]
    public void AReloadDropsTheOldScenesStreams()
    {
        Build(300, 100);
        Hud();
        Engine.Step();
        (AudioSource oldSound, Text oldScore) = (carSound, score);
        // After the filler rebuilds the scene, the old sound and old label receive nothing and no
        // exceptions are logged. roads, carSound and score now refer to the new scene.
        Engine.SceneFiller = n => Build(300, 100);
        UnityEngine.SceneManagement.SceneManager.LoadScene("Minigame");
        int errors = 0;
        Application.logMessageReceived += (m, st, t) => errors += t == LogType.Exception ? 1 : 0;
        Hold(KeyCode.D, 0.2f);
        Engine.Run(2);
        MinigameAdapter.onScored.OnNext(1);
        Assert.Equal((0, 0, 1, "", 1), (errors, oldSound.oneShotCount, carSound.oneShotCount, oldScore.text, roads[0].childCount));
    }

    [Fact]
    public void SteeringChangesLaneOncePerChangeWithItsSound()
    {
        // A in the lane the car already occupies plays no sound. Each real lane change moves the
        // car to ±5 with one sound.
        Build(300, 100);
        Hold(KeyCode.A, 0.3f);
        Assert.Equal(0, carSound.oneShotCount);
        Hold(KeyCode.D, 0.5f);
        Assert.Equal(5, car.localPosition.z, 3);
        Assert.Equal(1, carSound.oneShotCount);
        Hold(KeyCode.A, 0.3f);
        Assert.Equal(-5, car.localPosition.z, 3);
        Assert.Equal(2, carSound.oneShotCount);
    }

    [Fact]
    public void CarsSpawnOnRandomRoadsAndScoreOnceOffBounds()
    {
        // With roads at 50, 150 and 250 and a speed of 120, exactly one car exists at each
        // two-second check. Nine are scored over the run, more than one road is used, and the last
        // car lies between x -150 and -110.
        Build(120, 50, 150, 250);
        var used = new HashSet<Transform>();
        int scored = 0;
        using (MinigameAdapter.onScored.Subscribe(i => scored += i))
        {
            Engine.Run(1);
            for (int i = 0; i < 10; i++)
            {
                Engine.Run(2);
                Assert.Equal(1, roads.Sum(r => r.childCount));
                used.UnionWith(roads.Where(r => r.childCount > 0));
            }
        }
        Assert.Equal(9, scored);
        Assert.True(used.Count > 1);
        Assert.InRange(roads.First(r => r.childCount > 0).GetChild(0).position.x, -150, -110);
    }

    [Fact]
    public void GlitchRestartsOnANewCrash()
    {
        Build(300, 100);
        Engine.Step();
        // The second call, 0.3 seconds later, restarts the effect: it is still on 0.4 seconds
        // later and off by 0.6. Once off, the glitch leaves Density untouched.
        MinigameAdapter.EnableGlitchEffect();
        Engine.Run(0.3f);
        MinigameAdapter.EnableGlitchEffect();
        Engine.Run(0.4f);
        Assert.True(glitch.enabled);
        Engine.Run(0.2f);
        Assert.False(glitch.enabled);
        glitch.SettingsInterferences.Density = 0;
        Engine.Run(1);
        Assert.Equal(0, glitch.SettingsInterferences.Density);
    }

    [Fact]
    public void RoadSegmentsLoopAndARandomSongPlays()
    {
        Transform first = null, last = null;
        AudioClip[] songs = { Clip("a"), Clip("b") };
        Engine.Load("Minigame", () =>
        {
            first = new GameObject("Road 1").transform;
            last = new GameObject("Road 2") { transform = { position = new Vector3(100, 0, 0) } }.transform;
            Set(new GameObject("Roads").AddComponent<RoadMovement>(), "roadFirst", first, "roadLast", last, "speed", 50f);
            new GameObject("Music").AddComponent<MusicMaster>();
            new GameObject("Songs").AddComponent<RandomMusicPlayer>().songs = songs;
        });
        // Over 10.5 seconds at a speed of 50, the segments loop, staying within ±100 and about 100
        // apart. One of the given songs is playing.
        Engine.Run(10.5f);
        Assert.InRange(first.position.x, -100, 100);
        Assert.Equal(100, Mathf.Abs(first.position.x - last.position.x), 1);
        Assert.Contains(MusicMaster.ins.aud.clip, songs);
        Assert.True(MusicMaster.ins.aud.isPlaying);
    }
}
