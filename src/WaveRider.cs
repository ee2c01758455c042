using UnityEngine;

/// <summary>
/// Game-wide state shared by every scene.
/// </summary>
public static class WaveRider
{
    public enum GameState
    {
        Driving,
        Paused,
        DestroyedSP,
        TimeOutSP,
        FinishedSP,
        GameOverSP
    }

    public static GameState state = GameState.Driving;
    // 1 at normal speed, 0.5 while the player slows time.
    public static float gameSpeed = 1;
    public static bool hardcore;
    public static bool demo;
    public static bool tourism;

    /// <summary>
    /// Plays Resources clip "sfx/name" once at the given place.
    /// </summary>
    public static void MakeSound(Transform at, string name, float volume = 1)
    {
        AudioClip clip = Resources.Load<AudioClip>("sfx/" + name);
        if (clip == null)
        {
            Debug.LogWarning("No sound named " + name);
            return;
        }

        GameObject prefab = Resources.Load<GameObject>("sfxPlaceholder");
        GameObject g = prefab != null ? Object.Instantiate(prefab, at.position, Quaternion.identity) : new GameObject("sfx");
        g.transform.position = at.position;
        AudioSource a = g.GetComponent<AudioSource>();
        if (a == null)
        {
            a = g.AddComponent<AudioSource>();
        }
        a.clip = clip;
        a.volume = volume;
        a.Play();
        Object.Destroy(g, clip.length);
    }
}
