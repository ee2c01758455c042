/*
 * Looks up one Steam user's display name both through the raw Steamworks friends call and through
 * the Foundation manager's user data, and logs each result.
 */
using UnityEngine;
using Steamworks;
using HeathenEngineering.SteamApi;
using HeathenEngineering.SteamApi.Foundation;

public class DirtyTestScripts : MonoBehaviour
{
    public ulong Id = 76561197995794890;

    void OnEnable()
    {
        string displayName = SteamFriends.GetFriendPersonaName(new CSteamID(Id));

        Debug.Log("Raw API User name: " + displayName);

        SteamUserData userData = SteamworksFoundationManager.Instance.GetUserData(Id);
        // When GetUserData yields null, only the raw name is logged.
        if (userData != null)
        {
            Debug.Log("User Data display name: " + userData.DisplayName);
        }
    }
}
