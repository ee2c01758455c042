/*
 * Serializable UnityEvent subclasses, so handlers taking a byte array or a friend chat message can
 * be assigned in the Inspector.
 */
namespace HeathenEngineering.SteamApi.Foundation
{
    using UnityEngine;
    using UnityEngine.Events;
    using Steamworks;

    [System.Serializable]
    public class ByteArrayEvent : UnityEvent<byte[]> { }

    [System.Serializable]
    public class FriendChatMessageEvent : UnityEvent<SteamUserData, string, EChatEntryType> { }
}
