/*
 * Turns static game events into Steam achievement unlocks. Awake sets a single Instance, Start
 * subscribes the handlers below to race, timing, vehicle, arch and checkpoint events, and
 * OnDestroy removes the same subscriptions. Each enum member's name is used as the Steam
 * achievement id. Per-rider track completion is kept in PlayerPrefs under keys such as "aero_HW2".
 * Finishing a race can raise this class's own OnFinishGame event, which then checks every rider
 * before unlocking the final achievement.
 */
using UnityEngine;
using Steamworks;
using System;

public class SteamAchievements : MonoBehaviour
{
    public enum Achievement
    {
        ACH_WIN_TUTORIAL,
        ACH_WIN_HW1,
        ACH_WIN_HW2,
        ACH_WIN_HW3,
        ACH_WIN_HW4,
        ACH_CHOICE_DARK,
        ACH_CHOICE_LIGHT,
        ACH_BREAK_RECORD,
        ACH_DIE_HARDCORE,
        ACH_JUMP_HW3,
        ACH_HIT_CARS_HW3,
        ACH_FALL_HW4,
        ACH_WIN_GAME_HARDCORE,
        ACH_SCORE_BALL,
        ACH_WIN_GAME_EVERYCAR,
        ACH_DAMAGELESS,
        NUMBEROFACHIEVEMENTS
    }

    #region Achievements list
    // [0] --> Success! (Tutorial)
    // [1] --> Down & Dirty (Highway)
    // [2] --> Insert Subtitle Here (Old Town)
    // [3] --> Seize the Day (Sand Spiral)
    // [4] --> Hit the Road, Jack (Dark Energy Station)

    // [5] --> Good choice (dark choice)
    // [6] --> Good choice (light choice)

    // [7] --> Record breaker (Dark Energy Station) (single race)
    // [8] --> Losing is Boring (Dark Energy Station) (all races)
    // [9] --> Like This & Like That! (Sand Spiral)

    // [10] --> Vehicular Mayhem (Highway)
    // [11] --> I Flipping Fell! (Toilets)
    // [12] --> Brave new world (Toilets) (all races)
    // [13] --> The Galaxy Ball (Bullet)
    // [14] --> Take it to the max (all riders)
    // [15] --> Damageless

    #endregion

    #region Variables and Start/OnDestroy
    public static SteamAchievements Instance;

    /// <summary>
    /// Starts with an empty delegate, so Invoke works even with no subscribers; this class
    /// subscribes itself in Start.
    /// </summary>
    public static event Action<Achievement> OnFinishGame = delegate { };

    /// <summary>
    /// NUMBEROFACHIEVEMENTS is the last enum member, so its value is the count of real
    /// achievements: 16, for indices 0 to 15.
    /// </summary>
    public int Amount {
        get { return (int)Achievement.NUMBEROFACHIEVEMENTS; }
    }

    /// <summary>
    /// The first instance is kept; any later one destroys its own GameObject and returns before it
    /// can replace Instance.
    /// </summary>
    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }

    private void Start()
    {
        // Events wired straight to UnlockAchievement hand over the Achievement to unlock
        // themselves; the others go through the filtering handlers below.
        Race.OnFinishRace += OnFinishRace_UnlockAchievement;
        Race.OnPlayerDeath += OnPlayerDeath_UnlockAchievement;
        TimesManager.OnRecordBreak += UnlockAchievement;
        ControlVehicle.OnTrafficCrash += OnTrafficCrash_UnlockAchievement;
        ControlVehicle.OnWaterFall += OnWaterFall_UnlockAchievement;
        ControlVehicle.OnShortcutTake += UnlockAchievement;
        OnFinishGame += OnFinishGame_UnlockAchievement;
        Arch.OnEnteredBall += UnlockAchievement;
        RaceCheckpoint.OnStartRace += OnStartRace_UnlockAchievement;
    }

    /// <summary>
    /// Mirrors Start one for one, so static events keep no reference to a destroyed component.
    /// </summary>
    private void OnDestroy()
    {
        Race.OnFinishRace -= OnFinishRace_UnlockAchievement;
        Race.OnPlayerDeath -= OnPlayerDeath_UnlockAchievement;
        TimesManager.OnRecordBreak -= UnlockAchievement;
        ControlVehicle.OnTrafficCrash -= OnTrafficCrash_UnlockAchievement;
        ControlVehicle.OnWaterFall -= OnWaterFall_UnlockAchievement;
        ControlVehicle.OnShortcutTake -= UnlockAchievement;
        OnFinishGame -= OnFinishGame_UnlockAchievement;
        Arch.OnEnteredBall -= UnlockAchievement;
        RaceCheckpoint.OnStartRace -= OnStartRace_UnlockAchievement;
    }

    #endregion

    #region OnEvents

    /// <summary>
    /// Only the exact names "Dark" and "Light" unlock anything; any other race name is ignored.
    /// </summary>
    void OnStartRace_UnlockAchievement(string _raceName)
    {
        if (_raceName =="Dark")
        {
            UnlockAchievement(Achievement.ACH_CHOICE_DARK);
            return;
        }
        if (_raceName == "Light")
        {
            UnlockAchievement(Achievement.ACH_CHOICE_LIGHT);
            return;
        }
    }
    /// <summary>
    /// Each HW scene unlocks its own achievement and writes the selected rider's completion flag;
    /// rider "aero" finishing HW2 sets "aero_HW2" to 1. Any scene name not listed falls to default
    /// and unlocks the tutorial achievement.
    /// </summary>
    void OnFinishRace_UnlockAchievement(string _sceneName, bool _hardcore)
    {
        switch (_sceneName)
        {
            case "HW1":
                UnlockAchievement(Achievement.ACH_WIN_HW1);
                PlayerPrefs.SetInt(PlayerPrefs.GetString("selectedRider") + "_HW1", 1);
                break;

            case "HW2":
                UnlockAchievement(Achievement.ACH_WIN_HW2);
                PlayerPrefs.SetInt(PlayerPrefs.GetString("selectedRider") + "_HW2", 1);
                break;

            case "HW3":
                UnlockAchievement(Achievement.ACH_WIN_HW3);
                PlayerPrefs.SetInt(PlayerPrefs.GetString("selectedRider") + "_HW3", 1);
                break;
            case "HW4":
                UnlockAchievement(Achievement.ACH_WIN_HW4);
                PlayerPrefs.SetInt(PlayerPrefs.GetString("selectedRider") + "_HW4", 1);
                break;
            // A non-hardcore ending only leaves the switch, so the all-maps and damage checks
            // below still run.
            case "cutscene_ending":
                if (!_hardcore)
                    break;
                UnlockAchievement(Achievement.ACH_WIN_GAME_HARDCORE);
                break;
            default:
                UnlockAchievement(Achievement.ACH_WIN_TUTORIAL);
                break;
        }

        // Runs after the flag above is written, so the race just finished already counts toward
        // the selected rider's four tracks.
        if (RiderCompletedAllMaps(PlayerPrefs.GetString("selectedRider")))
        {
            OnFinishGame.Invoke(Achievement.ACH_WIN_GAME_EVERYCAR);
        }

        //If the car didn't take any damage
        if(!RaceManager.carDamaged)
        {
            // Checked after every finished race, whatever its scene name.
            UnlockAchievement(Achievement.ACH_DAMAGELESS);
        }
    }

    /// <summary>
    /// All four flags must equal 1; PlayerPrefs.GetInt returns 0 for a missing key, so a track
    /// never finished fails the check.
    /// </summary>
    bool RiderCompletedAllMaps(string _riderName)
    {
        if (PlayerPrefs.GetInt(_riderName + "_HW1") != 1)
            return false;

        if (PlayerPrefs.GetInt(_riderName + "_HW2") != 1)
            return false;

        if (PlayerPrefs.GetInt(_riderName + "_HW3") != 1)
            return false;

        if (PlayerPrefs.GetInt(_riderName + "_HW4") != 1)
            return false;

        return true;
    }

    /// <summary>
    /// Returns at the first rider lacking a track; if "round_HW4" is unset, nothing unlocks even
    /// when the other three riders are done.
    /// </summary>
    void OnFinishGame_UnlockAchievement(Achievement _achievement)
    {
        string[] riderNames = new string[] { "mentality", "muscle", "round", "aero"};

        foreach (string _riderName in riderNames)
        {
            if (!RiderCompletedAllMaps(_riderName))
                return;
        }

        UnlockAchievement(_achievement);
    }

    void OnPlayerDeath_UnlockAchievement(bool _hardcore)
    {
        if (_hardcore)
        {
            UnlockAchievement(Achievement.ACH_DIE_HARDCORE);
        }
    }

    /// <summary>
    /// The stored count rises by one per HW3 crash up to 49. The crash that brings it to 50 unlocks
    /// the achievement, and that 50 is not written back.
    /// </summary>
    void OnTrafficCrash_UnlockAchievement(string _sceneName)
    {
        if(_sceneName == "HW3")
        {
            int _crashAmount = PlayerPrefs.GetInt("ACH_TrafficCrashAmount", 0);

            //Means you already unlock this achievment
            if (_crashAmount > 50)
                return;

            _crashAmount++;

            if(_crashAmount == 50)
            {
                UnlockAchievement(Achievement.ACH_HIT_CARS_HW3);
            }
            //Still has to hit a few more cars
            else if(_crashAmount < 50)
            {
                PlayerPrefs.SetInt("ACH_TrafficCrashAmount", _crashAmount);
            }
        }
    }

    void OnWaterFall_UnlockAchievement(string _sceneName)
    {
        if(_sceneName == "HW4")
        {
            UnlockAchievement(Achievement.ACH_FALL_HW4);
        }
    }

    #endregion

    #region Unlock_Lock spfc. achievements methods
    /// <summary>
    /// Unlike the enum overload, this one has no demo check; the debug helpers below use it.
    /// </summary>
    public void UnlockAchievement(string _id)
    {
        if(!IsAchievementUnlocked(_id))
        {
            SteamUserStats.SetAchievement(_id);
            SteamUserStats.StoreStats();
        }
    }

    /// <summary>
    /// In the demo build no achievement is ever unlocked. Checking first means SetAchievement and
    /// StoreStats, which sends the change to Steam, run only for achievements still locked.
    /// </summary>
    public void UnlockAchievement(Achievement _achievement)
    {
        if (WaveRider.demo)
            return;

        string _id = _achievement.ToString();

        if (!IsAchievementUnlocked(_id))
        {
            print(_id);
            SteamUserStats.SetAchievement(_id);
            SteamUserStats.StoreStats();
        }
    }

    public void LockAchievement(string _id)
    {
        if (IsAchievementUnlocked(_id))
        {
            SteamUserStats.ClearAchievement(_id);
            SteamUserStats.StoreStats();
        }
    }

    /// <summary>
    /// Only the out value is read; the bool that GetAchievement returns is not checked.
    /// </summary>
    private bool IsAchievementUnlocked(string _id)
    {
        bool _isUnlocked;
        SteamUserStats.GetAchievement(_id, out _isUnlocked);
        return _isUnlocked;
    }

    /// <summary>
    /// Casts the index to the enum and uses its member name, so 1 becomes "ACH_WIN_HW1".
    /// </summary>
    public void DEBUG_UnlockAchievement(int _achievementNumber)
    {
        string _id = ((Achievement)_achievementNumber).ToString();

        UnlockAchievement(_id);
    }

    public void DEBUG_LockAchievement(int _achievementNumber)
    {
        string _id = ((Achievement)_achievementNumber).ToString();

        LockAchievement(_id);
    }

    #endregion
}
