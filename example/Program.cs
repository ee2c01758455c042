/*
 * Runs one scripted drive through the built race scene. Main presses W once, then each frame sets
 * the D, A and Space keys from the elapsed time, steps the engine and prints the notification and
 * timer texts when they change. The loop stops after 3600 frames or as soon as WaveRider.state
 * leaves Driving; then it prints the final state and the saved best time.
 */
using System;
using UnityEngine;

/// <summary>
/// The start: builds the race scene, holds Thrust with some steering and one boost, steps frames and prints what the game shows.
/// </summary>
public static class Program
{
    public static void Main()
    {
        RaceScene scene = RaceScene.Build();
        // Both start empty, so the first text that is not empty counts as a change and is printed.
        string shownNotice = "", shownTimer = "";
        Device.Press(KeyCode.W);
        for (int frame = 0; frame < 60 * 60 && WaveRider.state == WaveRider.GameState.Driving; frame++)
        {
            float t = frame / 60f;
            // t > 1 and t < 1.3 hold for frames 61 to 77, so D is down for 17 frames; A then
            // covers frames 79 to 95.
            Hold(KeyCode.D, t > 1 && t < 1.3f);
            Hold(KeyCode.A, t > 1.3f && t < 1.6f);
            Hold(KeyCode.Space, t > 3 && t < 4);
            Engine.Step();
            if (scene.notification.text != shownNotice && scene.notification.text != "")
                Console.WriteLine("[{0,5:0.00}s] notice: {1}", Time.time, scene.notification.text.Replace("\n", " "));
            if (scene.timer.text != shownTimer && scene.timer.text != "")
                Console.WriteLine("[{0,5:0.00}s] timer:  {1}", Time.time, scene.timer.text);
            // These are stored even when the text is empty, so a notice that clears and then comes
            // back is printed again.
            shownNotice = scene.notification.text;
            shownTimer = scene.timer.text;
        }
        Console.WriteLine("Game state: " + WaveRider.state);
        Console.WriteLine("Saved time: " + TimesManager.ins.bestTimeConverted);
    }

    static void Hold(KeyCode key, bool down)
    {
        // Press or Release is called on every frame, not only when the wanted state changes.
        if (down)
            Device.Press(key);
        else
            Device.Release(key);
    }
}
