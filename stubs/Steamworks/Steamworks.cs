// Stand-in for Steamworks.NET (Steam platform API): achievements, persona names and callbacks kept in memory, no network.
using System.Collections.Generic;

namespace Steamworks
{
    public struct AppId_t
    {
        public uint m_AppId;

        public AppId_t(uint value)
        {
            m_AppId = value;
        }
    }

    public struct CSteamID
    {
        public ulong m_SteamID;

        public CSteamID(ulong id)
        {
            m_SteamID = id;
        }
    }

    public enum EChatEntryType
    {
    }

    public struct GameOverlayActivated_t
    {
        public byte m_bActive;
    }

    public static class SteamUserStats
    {
        static readonly HashSet<string> achieved = new HashSet<string>();

        // Host side: how many times StoreStats was called.
        public static int StoreCount { get; private set; }

        public static bool SetAchievement(string name)
        {
            achieved.Add(name);
            return true;
        }

        public static bool ClearAchievement(string name)
        {
            achieved.Remove(name);
            return true;
        }

        public static bool GetAchievement(string name, out bool achievedFlag)
        {
            achievedFlag = achieved.Contains(name);
            return true;
        }

        public static bool StoreStats()
        {
            StoreCount++;
            return true;
        }

        // Host side: forget every achievement and the store count.
        public static void Reset()
        {
            achieved.Clear();
            StoreCount = 0;
        }
    }

    public static class SteamFriends
    {
        static readonly Dictionary<ulong, string> names = new Dictionary<ulong, string>();

        // Host side: the signed-in user's name.
        public static string PersonaName = "Player";

        public static string GetPersonaName()
        {
            return PersonaName;
        }

        public static string GetFriendPersonaName(CSteamID id)
        {
            string name;
            return names.TryGetValue(id.m_SteamID, out name) ? name : "";
        }

        // Host side: names other users by id; a null name forgets the user.
        public static void SetFriendPersonaName(CSteamID id, string name)
        {
            if (name == null)
                names.Remove(id.m_SteamID);
            else
                names[id.m_SteamID] = name;
        }

        internal static bool TryGetName(ulong id, out string name)
        {
            return names.TryGetValue(id, out name);
        }
    }

    public class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        static readonly List<Callback<T>> registered = new List<Callback<T>>();

        DispatchDelegate func;

        public static Callback<T> Create(DispatchDelegate func)
        {
            Callback<T> callback = new Callback<T>();
            callback.func = func;
            registered.Add(callback);
            return callback;
        }

        // Host side: delivers a callback to every created listener, dropping those whose object was destroyed.
        public static void Raise(T param)
        {
            registered.RemoveAll(c => c.func.Target is UnityEngine.Object o && o == null);
            foreach (Callback<T> callback in registered.ToArray())
                callback.func(param);
        }
    }
}
