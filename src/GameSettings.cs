using UnityEngine;

/// <summary>
/// Applies the quality choices that the options menu stores in PlayerPrefs.
/// </summary>
public static class GameSettings
{
    public enum Type
    {
        AntiAliasing,
        RealtimeReflections
    }

    public static void Change(Type type)
    {
        switch (type)
        {
            case Type.AntiAliasing:
                QualitySettings.antiAliasing = PlayerPrefs.GetInt("AA", QualitySettings.antiAliasing);
                break;
            case Type.RealtimeReflections:
                // Preset 0 switches the reflection probes off; any other renders them again.
                bool on = PlayerPrefs.GetInt("REFLECTIONS", 0) != 0;
                foreach (ReflectionProbe probe in Object.FindObjectsOfType<ReflectionProbe>())
                {
                    probe.enabled = on;
                    if (on)
                    {
                        probe.RenderProbe();
                    }
                }
                break;
        }
    }
}
