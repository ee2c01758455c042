using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test starts from an empty scene and the game's static state at rest.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Engine.Reset();
        WaveRider.state = WaveRider.GameState.Driving;
        WaveRider.gameSpeed = 1;
        WaveRider.hardcore = WaveRider.demo = WaveRider.tourism = false;
        RaceManager.carDamaged = false;
        Steamworks.SteamUserStats.Reset();
        ((System.Collections.IDictionary)typeof(TimesManager).GetField("subtimers", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
    }

    protected static void Hold(KeyCode key, float seconds)
    {
        Device.Press(key);
        Engine.Run(seconds);
        Device.Release(key);
    }
}
