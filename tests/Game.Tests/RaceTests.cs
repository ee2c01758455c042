/*
 * Checks race flow: the starter, ordered checkpoints, laps, countdown and split times, respawns,
 * saved best times and finishing. The constructor builds a fresh scene for each test, and At
 * teleports the player to a z position and steps two frames so triggers there fire. The tests
 * treat z 30 as the starter and 150, 300 and 450 as successive checkpoints.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static WaveRider.GameState;

public class RaceTests : GameTest
{
    RaceScene s;
    /// <summary>
    /// Read through s each time, so it follows the new scene after RestartScene replaces s.
    /// </summary>
    Race race => s.race.GetComponent<Race>();

    public RaceTests()
    {
        s = RaceScene.Build();
        Engine.Step();
    }

    void At(float z)
    {
        s.player.transform.position = new Vector3(0, 0.5f, z);
        // Two frames let the trigger at the new position register before assertions.
        Engine.Step(2);
    }

    /// <summary>
    /// A full-width InstaDeath box at z 220, past checkpoint 1, that kills on contact.
    /// </summary>
    void Pit() => RaceScene.Box("Pit", new Vector3(0, 2, 220), new Vector3(400, 10, 2), true, null, "InstaDeath");

    [Fact]
    public void DrivenRaceFinishesAndSavesItsTime()
    {
        var finished = new List<string>();
        Race.OnFinishRace += (scene, hardcore) => finished.Add(scene);
        var records = new List<SteamAchievements.Achievement>();
        TimesManager.OnRecordBreak += records.Add;
        // Starts inactive; finishing the race must activate it.
        GameObject car = race.unlocksThis = new GameObject("Car");
        car.SetActive(false);
        Device.Press(KeyCode.W);
        // Capped at 1200 frames so a race that never finishes fails the assertions instead of
        // looping forever.
        for (int i = 0; i < 1200 && WaveRider.state == Driving; i++)
            Engine.Step();

        Assert.Equal(FinishedSP, WaveRider.state);
        Assert.Equal("Race completed!", s.notification.text);
        Assert.Equal(new[] { "HW1" }, finished);
        Assert.Equal(TimesManager.ins.currentTime, PlayerPrefs.GetFloat("besttime_HW1"));
        Assert.InRange(TimesManager.ins.currentTime, 2, 10);
        // A first completion with no stored best raises no record event.
        Assert.Empty(records);
        Assert.True(car.activeSelf);
        Assert.False(s.race.activeSelf);
        Assert.Null(RaceManager.currentRace);
    }

    [Fact]
    public void StarterStartsItsRaceOnlyWhileNoRaceRuns()
    {
        At(30);
        Assert.Same(s.race, RaceManager.currentRace);
        Assert.Equal("Race start!", s.notification.text);
        Assert.Equal("30", s.timer.text);
        Assert.Equal(30, s.racer.respawnPosition.z);

        // Re-entering the starter while the race runs must not restart it: the timer keeps falling
        // to 28 to 29.5 and elapsed time sits near one second.
        Engine.Run(1);
        s.starter.SetActive(true);
        At(0);
        At(30);
        Assert.InRange(s.racer.timeleft, 28, 29.5f);
        Assert.InRange(TimesManager.ins.currentTime, 1, 1.5f);
    }

    [Fact]
    public void CheckpointsCountInOrderWithTimeHealthRespawnAndSplitTimes()
    {
        At(30);
        // Jumping to 300 before 150 is ignored, because checkpoints count only in order.
        At(300);
        Assert.Equal(0, s.racer.checkpoint);

        s.vehicle.health = s.vehicle.spawnHealth - 10;
        // Checkpoint 1 sets the timer to 45, refills health, moves the respawn point there and
        // shows the split time.
        At(150);
        Assert.Equal(1, s.racer.checkpoint);
        Assert.Equal("45", s.timer.text);
        Assert.Equal(s.vehicle.spawnHealth, s.vehicle.health);
        Assert.Equal(150, s.racer.respawnPosition.z);
        Assert.Matches(@"^Checkpoint #1: 00:00\.\d\d$", s.notification.text);
        Engine.Run(1);
        At(300);
        At(450);

        // The scene filler rebuilds the scene and repoints s; the rerun is a second slower to
        // checkpoint 1 (shown with +) and faster to checkpoint 2 (shown with -) against the splits
        // saved under keys such as HW1l0c1.
        Engine.SceneFiller = n => s = RaceScene.Build(n);
        new GameObject().AddComponent<Menu>().RestartScene();
        At(30);
        Engine.Run(1);
        At(150);
        Assert.Matches(@"^Checkpoint #1: 00:01\.\d\d\n\+\d\d\.\d\d$", s.notification.text);
        At(300);
        Assert.Matches(@"^Checkpoint #2: 00:00\.\d\d\n-\d\d\.\d\d$", s.notification.text);
        Assert.True(PlayerPrefs.GetFloat("HW1l0c1") < 1 && PlayerPrefs.GetFloat("HW1l0c2") < 1);
    }

    [Fact]
    public void LapRaceWrapsAndFinishesOnTheLastLapWithARecord()
    {
        var records = new List<SteamAchievements.Achievement>();
        TimesManager.OnRecordBreak += records.Add;
        // A stored best of 999 makes this finish a record, so exactly one record event fires and
        // the best is overwritten.
        PlayerPrefs.SetFloat("besttime_HW1", 999);
        race.lapRace = true;
        race.laps = 2;
        // Reaching 450 on lap 0 wraps back to checkpoint 0 and starts lap 1 instead of finishing;
        // only the same point on the last lap ends the race.
        foreach (float z in new[] { 30, 150, 300, 450f })
            At(z);
        Assert.Matches(@"^Lap #0: 00:00\.\d\d$", s.notification.text);
        Assert.Equal((0, 1), (s.racer.checkpoint, s.racer.lap));
        At(150);
        Assert.Matches(@"^Checkpoint #1: 00:00\.\d\d$", s.notification.text);
        Assert.Equal(Driving, WaveRider.state);

        At(300);
        At(450);
        Assert.Equal(FinishedSP, WaveRider.state);
        Assert.False(s.race.activeSelf);
        Assert.Single(records);
        Assert.True(PlayerPrefs.GetFloat("besttime_HW1") < 1);
    }

    [Fact]
    public void TimeoutAndDeathRespawnAfterThreeSecondsWithThePenalty()
    {
        At(30);
        At(150);
        At(200);
        // Respawn is moved to where the player stands, z 200.
        new GameObject("Respawn Here").AddComponent<RespawnSetter>().SetRespawn();
        // After a timeout the state stays TimeOutSP for about three seconds, then the player
        // respawns at z 200 with just under 20 seconds; after a death the timer is just under 25.
        s.racer.timeleft = 0.01f;
        Engine.Run(2.9f);
        Assert.Equal(TimeOutSP, WaveRider.state);
        Engine.Run(0.2f);
        Assert.Equal(Driving, WaveRider.state);
        Assert.InRange(s.player.transform.position.z, 200, 202);
        Assert.InRange(s.racer.timeleft, 19.5f, 20);

        Pit();
        At(220);
        Assert.Equal(DestroyedSP, WaveRider.state);
        Engine.Run(3.1f);
        Assert.Equal(Driving, WaveRider.state);
        Assert.InRange(s.player.transform.position.z, 200, 202);
        Assert.InRange(s.racer.timeleft, 24.5f, 25);
    }

    [Fact]
    public void TimeoutWithoutRespawnsCancelsTheRace()
    {
        // Without respawns, a timeout cancels the race and resets the timer to 60.
        race.respawns = false;
        At(30);
        s.racer.timeleft = 0.01f;
        Engine.Run(2.9f);
        Assert.Equal(TimeOutSP, WaveRider.state);
        Engine.Run(0.2f);
        Assert.Equal(Driving, WaveRider.state);
        Assert.Null(RaceManager.currentRace);
        Assert.False(s.race.activeSelf);
        Assert.Equal(60, s.racer.timeleft);
    }

    [Fact]
    public void InstantRespawnsAtOnceAndHardcoreEndsTheGame()
    {
        // Instant respawn returns the player to checkpoint 150 in the same step without a
        // destroyed state; in hardcore the same death ends the game, clears the race and stops the
        // clock.
        race.instantRespawns = true;
        Pit();
        At(30);
        At(150);
        At(220);
        Assert.Equal(Driving, WaveRider.state);
        Assert.InRange(s.player.transform.position.z, 150, 152);

        WaveRider.hardcore = true;
        At(220);
        Assert.Equal(GameOverSP, WaveRider.state);
        Assert.Null(RaceManager.currentRace);
        Assert.False(TimesManager.ins.running);
    }
}
