// Stand-in for the game's SteamManager bootstrap (Steam sign-in): initialized once its object has woken.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    static SteamManager instance;
    bool initialized;

    public static SteamManager Instance
    {
        get { return instance; }
    }

    public static bool Initialized
    {
        get { return instance != null && instance.initialized; }
    }

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        // Set unconditionally; the Steamworks.NET SteamManager sets it only after SteamAPI.Init
        // succeeds.
        initialized = true;
    }

    void OnDestroy()
    {
        if (instance != this)
            return;
        initialized = false;
        instance = null;
    }
}
