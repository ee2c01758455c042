/*
 * When Steam is initialized, logs the player's persona name and creates a child object under the
 * SteamManager that carries SteamAchievements. With DEBUG_MODE set, F1 and F2 move a cursor
 * through achievement indices, unlocking on the way up and locking on the way down.
 */
using Steamworks;
using UnityEngine;

public class WaveRiderSteamworks : MonoBehaviour
{
    [SerializeField] bool DEBUG_MODE;

    private int currentAchievement;

    // Start is called before the first frame update
    void Start()
    {
        if (SteamManager.Initialized)
        {
            Debug.Log(SteamFriends.GetPersonaName());

            // Creacion del objeto de control de achievements
            CreateSteamAchievementsObject();
        }
    }

    // Update is called once per frame
    void Update()
    {
        //If you want to test by debug keys, set this parameter as true.
        if(DEBUG_MODE)
        {
            if(Input.GetKeyDown(KeyCode.F1))
            {
                // Caps the cursor at Amount, so F1 unlocks indices 0 to 15 in order.
                if (currentAchievement < SteamAchievements.Instance.Amount)
                {
                    print("Achievement Unlocked!");
                    SteamAchievements.Instance.DEBUG_UnlockAchievement(currentAchievement);
                    currentAchievement++;
                }
                else
                {
                    print("No more achievements to unlock!");
                }
            }
            if (Input.GetKeyDown(KeyCode.F2))
            {
                if (currentAchievement > 0)
                {
                    print("Achievement Locked.");
                    // Decrements before locking, so the most recently unlocked index is the one
                    // locked: after three F1 presses the cursor is 3 and F2 locks index 2.
                    currentAchievement--;
                    SteamAchievements.Instance.DEBUG_LockAchievement(currentAchievement);
                }
                else
                {
                    print("All achievements locked.");
                }
            }
        }
    }

    #region Achievement Controllers

    private void CreateSteamAchievementsObject()
    {
        GameObject _newObject = new GameObject("SteamAchievementsManager");
        // Parenting under the SteamManager's object ties the achievements manager to that object's
        // lifetime.
        _newObject.transform.parent = SteamManager.Instance.gameObject.transform;
        // AddComponent runs Awake at once, so SteamAchievements.Instance is set before Update uses
        // it.
        _newObject.AddComponent<SteamAchievements>();
        currentAchievement = 0;
    }

    #endregion

    
}
