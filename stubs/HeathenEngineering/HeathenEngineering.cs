// Stand-in for Heathen Engineering's Steamworks Foundation and Scriptable variables: user data from Steam names, a colour variable.
using System.Collections.Generic;
using Steamworks;
using UnityEngine;

namespace HeathenEngineering.SteamApi
{
    public class SteamUserData
    {
        public CSteamID id;
        public string DisplayName;
    }
}

namespace HeathenEngineering.SteamApi.Foundation
{
    public class SteamworksFoundationManager : MonoBehaviour
    {
        public static SteamworksFoundationManager Instance;

        readonly Dictionary<ulong, SteamUserData> users = new Dictionary<ulong, SteamUserData>();

        void Awake()
        {
            Instance = this;
        }

        public SteamUserData GetUserData(ulong id)
        {
            string name;
            if (!SteamFriends.TryGetName(id, out name))
                return null;
            SteamUserData data;
            if (!users.TryGetValue(id, out data))
            {
                data = new SteamUserData { id = new CSteamID(id) };
                users[id] = data;
            }
            data.DisplayName = name;
            return data;
        }
    }
}

namespace HeathenEngineering.Scriptable
{
    public class ColorVariable : ScriptableObject
    {
        public Color Value;

        public void SetValue(Color value)
        {
            Value = value;
        }
    }
}
