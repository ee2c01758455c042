using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Times the current race and keeps the best time of each scene in PlayerPrefs.
/// </summary>
public class TimesManager : MonoBehaviour
{
    public static TimesManager ins;
    public static event Action SubtimerCreated = delegate { };
    public static event Action SubtimerBegan = delegate { };
    public static event Action<SteamAchievements.Achievement> OnRecordBreak = delegate { };

    // Subtimers outlive scene loads so a run over several scenes keeps counting.
    static Dictionary<string, TimesManagerTimer> subtimers = new Dictionary<string, TimesManagerTimer>();

    public float currentTime;
    public bool running;

    public string bestTimeConverted
    {
        get
        {
            float best = PlayerPrefs.GetFloat(BestTimeKey(), 0);
            return best == 0 ? "--:--.--" : ConvertTime(best);
        }
    }

    void Awake()
    {
        ins = this;
    }

    void OnEnable()
    {
        Race.OnPlayerDeath += PlayerDeath;
        Race.OnPlayerTimeout += PlayerTimeout;
    }

    void OnDisable()
    {
        Race.OnPlayerDeath -= PlayerDeath;
        Race.OnPlayerTimeout -= PlayerTimeout;
    }

    // A hardcore game over ends the run, so the next one starts its timer afresh.
    void PlayerDeath(bool hardcore)
    {
        if (hardcore)
        {
            running = false;
            subtimers.Remove("hardcore");
        }
    }

    void PlayerTimeout()
    {
        PlayerDeath(WaveRider.hardcore);
    }

    void Update()
    {
        if (running)
        {
            currentTime += Time.deltaTime;
        }
        foreach (TimesManagerTimer t in subtimers.Values)
        {
            if (t.running)
            {
                t.time += Time.deltaTime;
            }
        }
    }

    string BestTimeKey()
    {
        return "besttime_" + SceneManager.GetActiveScene().name;
    }

    public void BeginTimer()
    {
        currentTime = 0;
        running = true;
        // A hardcore run is timed as a whole, one race after another.
        if (WaveRider.hardcore)
        {
            BeginSubtimer("hardcore");
        }
    }

    void BeginSubtimer(string name)
    {
        if (!subtimers.ContainsKey(name))
        {
            subtimers[name] = new TimesManagerTimer(name);
            SubtimerCreated();
        }
        subtimers[name].running = true;
        SubtimerBegan();
    }

    /// <summary>
    /// Stops the race timer and keeps it when it beats the saved best. Beating an earlier best
    /// raises OnRecordBreak; the first time saved does not.
    /// </summary>
    public void SaveTimer()
    {
        running = false;
        foreach (TimesManagerTimer t in subtimers.Values)
        {
            t.running = false;
        }

        float best = PlayerPrefs.GetFloat(BestTimeKey(), 0);
        if (best == 0 || currentTime < best)
        {
            PlayerPrefs.SetFloat(BestTimeKey(), currentTime);
            if (best != 0)
            {
                OnRecordBreak(SteamAchievements.Achievement.ACH_BREAK_RECORD);
            }
        }
    }

    /// <summary>
    /// Saved times sit under keys per scene, lap and checkpoint, so all saved data is cleared.
    /// </summary>
    public void ResetTimes()
    {
        PlayerPrefs.DeleteAll();
        subtimers.Clear();
        currentTime = 0;
        running = false;
    }

    /// <summary>
    /// Time as "mm:ss.ff", e.g. 83.456 gives "01:23.45".
    /// </summary>
    public string ConvertTime(float time)
    {
        int hundredths = Mathf.FloorToInt(Mathf.Max(time, 0) * 100);
        return (hundredths / 6000).ToString("00") + ":" + (hundredths / 100 % 60).ToString("00") + "." + (hundredths % 100).ToString("00");
    }

    public TimesManagerTimer getSubtimer(string name)
    {
        TimesManagerTimer t;
        subtimers.TryGetValue(name, out t);
        return t;
    }

    /// <summary>
    /// 0 when no record is saved.
    /// </summary>
    public float GetSubtimerRecord(string name)
    {
        return PlayerPrefs.GetFloat("subtimer_" + name, 0);
    }

    public void CheckSubtimerRecord(string name)
    {
        TimesManagerTimer t = getSubtimer(name);
        if (t == null)
        {
            return;
        }
        float record = GetSubtimerRecord(name);
        if (record == 0 || t.time < record)
        {
            PlayerPrefs.SetFloat("subtimer_" + name, t.time);
        }
    }
}
