using DigitalRuby.ThunderAndLightning;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// Drives one checkpoint or lap race: advances the racer's checkpoint and lap, shows split times
/// against saved bests, and handles timeout, death, respawn and finish.
/// </summary>
public class Race : MonoBehaviour
{
    //Race logic//
    public  Transform[] checkpoints;
    public int laps = 3;
    /// <summary>
    /// Sets how many laps end a lap race; the finish fires when the racer's lap count reaches
    /// exactly this value.
    /// </summary>
    public int[] racerpoints;

    public Racer myRacer;
    public bool respawns;
    public bool fadeoutSong = true;
    public bool instantRespawns;
    public bool autoStart;
    public bool lapRace;
    public static event System.Action<string, bool> OnFinishRace = delegate { };
    public static event System.Action<bool> OnPlayerDeath = delegate { };
    public static event System.Action OnPlayerTimeout = delegate { };
    public GameObject raceStarter;

    /// <summary>
    /// The Music that will play when the race is finished, if there is one.
    /// </summary>
    public AudioSource raceFinishTheme;

    /// <summary>
    /// The unlockable car that will appear upon winning this race.
    /// </summary>
    public GameObject unlocksThis;

    /// <summary>
    /// This song will play during the race if defined.
    /// </summary>
    public AudioClip raceTheme;

    //Events//
    public UnityEvent OnRaceBegin;
    public UnityEvent OnRaceFinish;
    public UnityEvent OnPlayerLose;
    public UnityEvent OnCheckpointPass;
    public UnityEvent OnPlayerRespawn;
    public UnityEvent OnFirstLap;
    public UnityEvent OnLap;
    public UnityEvent OnTenSecondsLeft;

    /// <summary>
    /// How long the current lap has taken.
    /// </summary>
    public float lapTime;
    /// <summary>
    /// How long the current checkpoint has taken.
    /// </summary>
    public float checkpointTime;

    public bool songLoop = true;
    public float songVolume = 0.98f;

    /// <summary>
    /// Registers this race as the current race on start, so a Race object should only be enabled
    /// when its race begins.
    /// </summary>
    void Start ()
    {
        if (myRacer == null)
            myRacer = Racer.instance;

        if (autoStart)
            Debug.Log("AutoStarted race " + gameObject.name);

        //We need to tell the RaceManager where the race gameobject is.
        RaceManager.ins.StartRace(this.gameObject);


        //Play the Race Music
        MusicMaster.ins.PlaySong(raceTheme, songLoop, songVolume);

        //Unity Event
        OnRaceBegin.Invoke();

    }

    /// <summary>
    /// Latches OnTenSecondsLeft so it fires once per Race instance; nothing here resets it.
    /// </summary>
    bool tensecondsfired = false;

    /// <summary>
    /// Checks to see if your racer passed a checkpoint, and if so, act on it.
    /// </summary>
    /// <param name="racerobj">Gameobject with a Racer script</param>
    /// <param name="checkpoint">Checkpoint Gameobject</param>
    /// <param name="extraTime">How much extra time the racer should get, if any</param>
    /// <returns></returns>
    public bool CheckPass(Transform racerobj, Transform checkpoint, float extraTime)
    {
        if (WaveRider.state != WaveRider.GameState.Driving)
            return false;

        Racer racer = racerobj.GetComponent<Racer>();
        RaceCheckpoint rc = checkpoint.GetComponent<RaceCheckpoint>();
        ControlVehicle cv = racerobj.parent.GetComponent<ControlVehicle>();
        //Check to see if the racer passed this checkpoint
        for (int i = 0; i < checkpoints.Length; i++)
        {
            // The racer's checkpoint field holds the index of the next expected checkpoint, so
            // only checkpoints[racer.checkpoint] can match.
            if (racer.checkpoint == i && checkpoints[i] == checkpoint)
            {
                //Give Racer extra time and add health
                racer.AddTime(extraTime);
                racer.checkpoint++;
                // Each checkpoint restores 50 health, capped at spawnHealth. For example, 80
                // health with a cap of 100 becomes 100, not 130.
                cv.health += 50f;
                cv.health = Mathf.Clamp(cv.health, 0, cv.spawnHealth);

                //Tell the RaceManager
                RaceManager.ins.PassCheckpoint();

                //Unity Event
                OnCheckpointPass.Invoke();

                //Set Spawn
                racer.SetRespawn();

                //Create some audio feedback
                WaveRider.MakeSound(transform, "random/checkpointpass", 0.5f);

                //Check to see if we need to perform a lap.
                //Only perform this action in lap races.
                if (lapRace)
                {
                    // In lap races, passing the last checkpoint wraps the index back to 0 and
                    // completes a lap. With 4 checkpoints, passing index 3 makes the count 4,
                    // which is at least Length.
                    if (racer.checkpoint >= checkpoints.Length)
                    {
                        OnLap.Invoke();
                        // The lap number is read before the increment, so the first completed lap
                        // is shown as lap 0.
                        UINotification.instance.SetRaceNotification(LanguageManager.ins.Get("laptime") + racer.lap + ": " + TimesManager.ins.ConvertTime(lapTime));
                        lapTime = 0;
                        checkpointTime = 0;
                        if (racer.lap == 0)
                            OnFirstLap.Invoke();
                        racer.lap++;
                        racer.checkpoint = 0;
                        //Did we reach the last lap?
                        if (racer.lap == laps)
                        {
                            FinishRace();
                        }
                    }
                    else
                    {
                        RenderCheckpointTime();
                    }
                } else
                {
                    if (rc.finishLine == true)
                    {
                        FinishRace();
                        
                    }
                    else
                    {
                        RenderCheckpointTime();
                    }
                    
                }
                
                // This runs after any finish or lap wrap, so the graphic follows the reset
                // checkpoint index.
                UpdateCheckpointGraphics();

                return true;

            }
        }

        return false;
    } 


    /// <summary>
    /// Shows the time since the last checkpoint and compares it with the best time saved in
    /// PlayerPrefs. The key is scene name + "l" + lap + "c" + checkpoint. The first pass saves the
    /// current time as the best, so no difference is shown.
    /// </summary>
    public void RenderCheckpointTime()
    {
        Racer racer = Racer.instance;
        string index = SceneManager.GetActiveScene().name + "l" + racer.lap + "c" + racer.checkpoint;

        //Dev
        Debug.Log(index);
        float finaltime = PlayerPrefs.GetFloat(index, checkpointTime); //Check for record
        Debug.Log(finaltime);
        if (!PlayerPrefs.HasKey(index))
            PlayerPrefs.SetFloat(index, checkpointTime);
        string extra = "";
        if (checkpointTime < finaltime)
        {
            // Only a faster time overwrites the stored record. For example, a best of 12.50 and a
            // current 11.00 shows "-01.50".
            extra = "\n-" + (finaltime - checkpointTime).ToString("00.00");
            PlayerPrefs.SetFloat(index, checkpointTime);
        }
        else if (checkpointTime > finaltime)
        {
            extra = "\n+" + (checkpointTime - finaltime).ToString("00.00");
        }

        //UI and end
        UINotification.instance.SetRaceNotification(LanguageManager.ins.Get("checktime") + racer.checkpoint + ": " + TimesManager.ins.ConvertTime(checkpointTime) + extra);
        checkpointTime = 0;
    }

    /// <summary>
    /// Sets the visual representation of the checkpoint the player is going for.
    /// </summary>
    public void UpdateCheckpointGraphics()
    {
        // Assumes a scene object named "Player" whose first child carries the Racer.
        Racer racer = GameObject.Find("Player").transform.GetChild(0).GetComponent<Racer>();
        //Disable the current checkpoint graphic, if it exists
        foreach (Transform t in checkpoints)
        {
            t.GetChild(0).gameObject.SetActive(false);
        }
        //But don't enable this condition if we have reached the checkpoint states
        if (racer.checkpoint < checkpoints.Length)
            checkpoints[racer.checkpoint].GetChild(0).gameObject.SetActive(true);
    }

    public void FinishRace()
    {
        if (raceFinishTheme != null && !raceFinishTheme.isPlaying)
            raceFinishTheme.Play();

        if (fadeoutSong)
            MusicMaster.ins.FadeOutSong(3f);

        //End the race
        if (raceStarter != null)
            raceStarter.SetActive(false);

        //Unlock the car
        if (unlocksThis != null)
            unlocksThis.SetActive(true);

        //Unity Event
        OnRaceFinish.Invoke();

        //Finish race
        OnFinishRace(SceneManager.GetActiveScene().name, WaveRider.hardcore);
        // RaceManager.FinishRace deactivates this object and clears currentRace, so it must stay
        // the last call.
        RaceManager.ins.FinishRace();

    }

    public void CancelRace()
    {
        Racer racer = GameObject.Find("Player").transform.GetChild(0).GetComponent<Racer>();
        // Resets the racer to a 60 second budget and checkpoint 0 so it can join a later race.
        racer.timeleft = 60.0f;
        racer.checkpoint = 0;
        racer.lap = 0;
        WaveRider.state = WaveRider.GameState.Driving;

        RaceManager.currentRace = null;

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Called each frame while time is out and the state is Driving. Setting a non-Driving state
    /// here stops the repeat calls.
    /// </summary>
    public void TimeOut()
    {


        OnPlayerTimeout?.Invoke();

        if (CheckHardcore())
        {
            GameOver();
            return;
        }

        //Destroy Car
        WaveRider.state = WaveRider.GameState.TimeOutSP;

        if (respawns)
        {
            OnPlayerLose.Invoke();

            // Invoke by name needs the method name string to match RespawnPlayer exactly.
            Invoke("RespawnPlayer", 3f);
        }
        else
        {
            if (raceFinishTheme != null)
                raceFinishTheme.Play();

            MusicMaster.ins.StopSong();
            Invoke("CancelRace", 3f);
            Debug.Log("Timed out with no respawns.");
        }
    }

    public bool CheckHardcore()
    {
        return WaveRider.hardcore;
    }

    public void GameOver()
    {
        //End the game...
        RaceManager.currentRace = null;
        WaveRider.state = WaveRider.GameState.GameOverSP;
        RacingCamera.instance.DetachFromPlayer();
        //No Respawning!
        MusicMaster.ins.StopSong();
    }

    /// <summary>
    /// Hardcore ends the game at once. instantRespawns skips the destroyed state and the 3 second
    /// delay.
    /// </summary>
    public void KillPlayer()
    {
        if (CheckHardcore())
        {
            OnPlayerDeath?.Invoke(true);
            GameOver();
            return;
        }

        //We're hit by something...
        if (instantRespawns)
        {
            RespawnPlayer();
            return;
        }


        WaveRider.state = WaveRider.GameState.DestroyedSP;
        RacingCamera.instance.DetachFromPlayer();
        if (respawns)
        {
            OnPlayerLose.Invoke();

            Invoke("RespawnPlayer", 3f);
        }
        else
        {
            if (raceFinishTheme != null)
                raceFinishTheme.Play();
            MusicMaster.ins.StopSong();
            Invoke("CancelRace", 3f);
        }
    }

	void Update ()
    {
        // Both timers run even while the racer is not driving, so they also count time spent
        // during respawns.
        lapTime += Time.deltaTime;
        checkpointTime += Time.deltaTime;

        if (myRacer.timeleft <= 10 && !tensecondsfired)
        {
            tensecondsfired = true;
            OnTenSecondsLeft.Invoke();
        }

	}

    /// <summary>
    /// Transfers Player back to the respawn position.
    /// </summary>
    public void RespawnPlayer()
    {
        OnPlayerRespawn.Invoke();
        GameObject player = GameObject.Find("Player");

        ControlVehicle cv = player.GetComponent<ControlVehicle>();

        Racer racer = player.transform.GetChild(0).GetComponent<Racer>();

        if (racer == null)
            Debug.LogError("I don't think you set up your Player object just right.");

        racer.deaths++;
        racer.UseRespawn();
        cv.health = cv.spawnHealth;
        cv.thrust = cv.maxThrust;

        //Remove time penalty that came with crashing
        racer.timeleft = racer.lastTimeAdd + 5f * racer.deaths;

        //Back to normal gameplay mode.
        WaveRider.state = WaveRider.GameState.Driving;

        //Attach camera back when you respawn.
        RacingCamera.instance.AttachToPlayer();

    }

}
