/*
 * Drives the player car of a freshly built race scene with keyboard input and simulated time, then
 * asserts on vehicle fields, time and game state, and static events. Each test builds its scene
 * with RaceScene.Build and advances five steps before acting. Static events such as OnWaterFall,
 * OnTrafficCrash and OnShortcutTake are subscribed with a list's Add and unsubscribed before the
 * asserts, so no handler outlives its test.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DrivingTests : GameTest
{
    [Fact]
    public void ThrustHeldBuildsThrustAndMovesTheCarForward()
    {
        RaceScene scene = RaceScene.Build();
        Engine.Step(5);
        float startZ = scene.player.transform.position.z;

        Hold(KeyCode.W, 2);

        Assert.InRange(scene.vehicle.thrust, 45, 75);
        Assert.True(scene.player.transform.position.z > startZ + 20);
        Assert.True(scene.vehicle.isGrounded);
    }

    /// <summary>
    /// Builds a gravity-free box at x 0 and the given z, moving toward negative z at the given
    /// speed, so it runs into a player placed at lower z. Speed 0 leaves it standing still. The tag
    /// picks the case under test.
    /// </summary>
    static GameObject Crate(float z, float speed, string tag = "Untagged")
    {
        GameObject g = RaceScene.Box("Crate", new Vector3(0, 0.5f, z), Vector3.one, false, null, tag);
        Rigidbody rb = g.AddComponent<Rigidbody>();
        rb.useGravity = false;
        rb.velocity = new Vector3(0, 0, -speed);
        return g;
    }

    [Fact]
    public void SteerSwingsChargeTheTankOncePerSideAndBrakeLightsTheStoplight()
    {
        RaceScene scene = RaceScene.Build();
        Engine.Step(5);
        scene.vehicle.boosttank = 1;
        Hold(KeyCode.D, 0.5f);
        Assert.Equal(1.15f, scene.vehicle.boosttank, 3);
        Hold(KeyCode.A, 0.5f);
        Hold(KeyCode.D, 1.5f);
        Assert.Equal(1.45f, scene.vehicle.boosttank, 3);
        Assert.Equal(72, scene.vehicle.turnForce, 3);

        // Holding S for three steps must put the LightBraking material on the Stoplight renderer,
        // and three steps after release it must show LightDriving; both are compared by reference
        // with what Resources.Load returns.
        Device.Press(KeyCode.S);
        Engine.Step(3);
        MeshRenderer stoplight = GameObject.Find("Stoplight").GetComponent<MeshRenderer>();
        Assert.Same(Resources.Load<Material>("LightBraking"), stoplight.sharedMaterial);
        Device.Release(KeyCode.S);
        Engine.Step(3);
        Assert.Same(Resources.Load<Material>("LightDriving"), stoplight.sharedMaterial);
    }

    [Fact]
    public void BoostDrainsTheTankAndLocksOnceEmptyUntilReleased()
    {
        RaceScene scene = RaceScene.Build();
        Engine.Step(5);
        scene.vehicle.boosttank = 1;
        Device.Press(KeyCode.Space);
        Engine.Run(0.5f);
        Assert.True(scene.vehicle.IsBoosting());
        Assert.Equal(0.5f, scene.vehicle.boosttank, 1);
        Engine.Run(1);
        Assert.False(scene.vehicle.IsBoosting());
        scene.vehicle.boosttank = 5;
        Engine.Run(0.5f);
        Assert.False(scene.vehicle.IsBoosting());
        Assert.Equal(5, scene.vehicle.boosttank);
        Device.Release(KeyCode.Space);
        Engine.Step(2);
        Hold(KeyCode.Space, 0.5f);
        Assert.True(scene.vehicle.boosttank < 4.6f);
    }

    [Fact]
    public void DriftLatchesTheSteeredSideOnPress()
    {
        RaceScene scene = RaceScene.Build();
        Engine.Step(5);
        Device.Press(KeyCode.LeftShift);
        Engine.Step(3);
        Assert.False(scene.vehicle.isAntiDrifting);
        Device.Release(KeyCode.LeftShift);
        Device.Press(KeyCode.D);
        Engine.Step(2);
        Device.Press(KeyCode.LeftShift);
        Engine.Step(3);
        Device.Release(KeyCode.D);
        Hold(KeyCode.A, 0.5f);
        Assert.Equal(1, scene.vehicle.driftDirection);
        Device.Release(KeyCode.LeftShift);
        Engine.Step(3);
        Assert.Equal(0, scene.vehicle.driftDirection);
    }

    [Fact]
    public void TimeControlSlowsTimeAndMusicUntilReleasedOrDisabledAndRepairTurnsTankIntoHealth()
    {
        RaceScene scene = RaceScene.Build();
        Engine.Step(5);
        AudioSource music = MusicMaster.ins.aud;
        Device.Press(KeyCode.Q);
        Engine.Run(0.5f);
        Assert.Equal((0.5f, 0.01f, 0.5f, 0.5f), (Time.timeScale, Time.fixedDeltaTime, WaveRider.gameSpeed, music.pitch));
        Device.Release(KeyCode.Q);
        Engine.Step(3);
        Assert.Equal((1f, 0.02f, 1f, 1f), (Time.timeScale, Time.fixedDeltaTime, WaveRider.gameSpeed, music.pitch));
        Device.Press(KeyCode.Q);
        Engine.Step(3);
        Assert.Equal(0.5f, Time.timeScale);
        scene.player.SetActive(false);
        Assert.Equal((1f, 0.02f, 1f), (Time.timeScale, Time.fixedDeltaTime, music.pitch));

        scene.player.SetActive(true);
        Device.Release(KeyCode.Q);
        scene.vehicle.boosttank = 3;
        scene.vehicle.health = 20;
        Hold(KeyCode.E, 1);
        Assert.Equal(35, scene.vehicle.health, 0);
        Assert.Equal(1.5f, scene.vehicle.boosttank, 1);
    }

    [Fact]
    public void AnImpactCostsFivePercentOfItsSpeedAndKillsOnlyBelowZero()
    {
        RaceScene scene = RaceScene.Build();
        var sign = RaceScene.Box("Sign", new Vector3(9, 0.5f, 60), Vector3.one).AddComponent<MeshRenderer>();
        sign.sharedMaterial = new Material { color = Color.red };
        sign.gameObject.AddComponent<FlickerMatOnColl>();
        Engine.Step(5);
        // The sign stands at x 9, away from the crates' path; before any contact its instance
        // material must have no emission.
        Assert.Equal(Color.clear, sign.material.GetColor("_EmissionColor"));
        scene.player.transform.position = new Vector3(0, 0.5f, 20);
        Crate(40, 1000, "NoDamage");
        Engine.Step(3);
        Assert.Equal(50, scene.vehicle.health);
        Crate(40, 1000);
        Engine.Step(3);
        Assert.InRange(scene.vehicle.health, 0, 0.3f);
        Assert.Null(GameObject.Find("Particle Explosion(Clone)"));
        Crate(40, 1000);
        Engine.Step(3);
        Assert.NotNull(GameObject.Find("Particle Explosion(Clone)"));
        Assert.Equal(0, scene.player.transform.position.z, 0);
    }

    [Fact]
    public void InstaDeathRespawnsInFreeRoamWithAWaterFallAndKillsThroughTheRace()
    {
        RaceScene scene = RaceScene.Build("HW4");
        scene.player.transform.rotation = Quaternion.Euler(0, 90, 0);
        Engine.Step(5);
        List<string> falls = new List<string>();
        ControlVehicle.OnWaterFall += falls.Add;
        scene.player.transform.position = new Vector3(30, 0.5f, 0);
        RaceScene.Box("Water", new Vector3(30, 0, 0), new Vector3(4, 4, 4), true, null, "InstaDeath");
        Engine.Step(3);
        ControlVehicle.OnWaterFall -= falls.Add;
        Assert.Contains("HW4", falls);
        Assert.Equal(0, scene.player.transform.position.x, 0);
        Assert.Equal(Quaternion.identity, scene.racer.transform.localRotation);

        scene.player.transform.rotation = Quaternion.identity;
        Hold(KeyCode.W, 3);
        Assert.True(scene.race.activeSelf);
        Crate(scene.player.transform.position.z + 4, 0, "InstaDeath");
        Engine.Step(3);
        Assert.Equal(WaveRider.GameState.DestroyedSP, WaveRider.state);
    }

    [Fact]
    public void ABoostItemFillsTheTankAddsFiftyMaxThrustForTenSecondsAndComesBackAfterFive()
    {
        RaceScene scene = RaceScene.Build();
        scene.starter.SetActive(false);
        Engine.Step(5);
        scene.vehicle.boosttank = 0;
        GameObject pickup = new GameObject("Pickup");
        GameObject item = RaceScene.Box("Item", new Vector3(0, 1, 0), Vector3.one, true, pickup.transform, "BoostItem");
        pickup.AddComponent<PickupBoost>().pickUpGroup = item;
        Engine.Step(2);
        Assert.False(item.activeSelf);
        Assert.Equal(5, scene.vehicle.boosttank, 1);
        Hold(KeyCode.W, 5.1f);
        Assert.True(item.activeSelf);
        Assert.InRange(scene.vehicle.thrust, 100, 125);
        Hold(KeyCode.W, 5);
        Assert.Equal(75, scene.vehicle.thrust, 1);
    }

    [Fact]
    public void ATrafficCarHitIsCrashedAndThrownAtHalfSpeed()
    {
        RaceScene scene = RaceScene.Build("HW3");
        scene.starter.SetActive(false);
        Engine.Step(5);
        List<string> crashes = new List<string>();
        ControlVehicle.OnTrafficCrash += crashes.Add;
        TrafficChild traffic = new GameObject("Traffic").AddComponent<TrafficChild>();
        traffic.transform.position = new Vector3(0, 0.5f, 60);
        Crate(0, 0, "TrafficCar").transform.SetParent(traffic.transform, false);
        Hold(KeyCode.W, 4);
        ControlVehicle.OnTrafficCrash -= crashes.Add;
        Assert.True(traffic.crashed);
        Assert.Equal(new[] { "HW3" }, crashes);
        Assert.True(traffic.GetComponentInChildren<Rigidbody>().velocity.z > 10);
    }

    [Fact]
    public void AShortcutLandingCountsOnlyWhenItsTriggerDoesNotReportThePlayer()
    {
        RaceScene scene = RaceScene.Build("HW3");
        Engine.Step(5);
        List<SteamAchievements.Achievement> taken = new List<SteamAchievements.Achievement>();
        ControlVehicle.OnShortcutTake += taken.Add;
        GameObject shortcut = RaceScene.Box("Shortcut", new Vector3(0, -0.3f, 60), new Vector3(20, 1, 40));
        RaceScene.Box("Road", new Vector3(0, -0.3f, 0), new Vector3(20, 1, 80)).AddComponent<SkippableRoad>().PossibleShortcut = shortcut;
        RaceScene.Box("Gate", new Vector3(0, 1, 42), new Vector3(20, 4, 4), true, shortcut.transform).AddComponent<PlayerTrigger>();
        foreach (float z in new[] { 0f, 39, 45, 0, 50 })
        {
            scene.player.transform.position = new Vector3(0, 0.7f, z);
            Engine.Step(3);
        }
        ControlVehicle.OnShortcutTake -= taken.Add;
        Assert.Equal(new[] { SteamAchievements.Achievement.ACH_JUMP_HW3 }, taken);
    }

    [Fact]
    public void HeadlightZonesAndABoostDetectorReactToTheCar()
    {
        RaceScene scene = RaceScene.Build();
        scene.starter.SetActive(false);
        Light lamp = new GameObject("Lamp") { tag = "Headlights" }.AddComponent<Light>();
        lamp.enabled = false;
        Engine.Step(5);
        RaceScene.Box("Tunnel", Vector3.zero, new Vector3(10, 4, 4), true, null, "HeadlightZone");
        BoostDetector detector = RaceScene.Box("Gate", new Vector3(0, 1, 60), new Vector3(10, 4, 2), true).AddComponent<BoostDetector>();
        int boosts = 0;
        // Both events are created by the test, and only onBoostDetected calls are counted; one
        // pass through the gate must give exactly one.
        detector.onSpeedTrap = new UnityEngine.Events.UnityEvent();
        detector.onBoostDetected = new UnityEngine.Events.UnityEvent();
        detector.onBoostDetected.AddListener(() => boosts++);
        Engine.Step(2);
        Assert.True(lamp.enabled);
        Hold(KeyCode.W, 2);
        Assert.False(lamp.enabled);
        Device.Press(KeyCode.W);
        Hold(KeyCode.Space, 2);
        Assert.Equal(1, boosts);
    }
}
