/*
 * Handles a racer entering a checkpoint trigger. A checkpoint with startThisRace set acts as a
 * starter: when no race is current, it activates that race, resets the racer's checkpoint, lap and
 * time, and hides itself. Otherwise the pass goes to the Race, whose CheckPass decides whether
 * this is the expected checkpoint. A particle is spawned when CheckPass reports success. Starter
 * checkpoints also refresh their marker graphic every five seconds.
 */
using UnityEngine;
using UnityEngine.Events;

public class RaceCheckpoint : MonoBehaviour
{
    private Race race;
    public float extraTime;
    public bool finishLine;
    //So you can have a one-off race.
    public GameObject startThisRace;
    public static event System.Action<string> OnStartRace = delegate { };
	void Start ()
    {

        // In tourism mode the object is deactivated, but the rest of Start still runs.
        if (WaveRider.tourism)
        {
            gameObject.SetActive(false);
        }
        // The parent's Race is the default target; a starter checkpoint replaces it with the race
        // it launches.
        race = transform.parent.GetComponent<Race>();
        if (startThisRace != null)
        {
            // This starts the repeating five-second marker refresh, which runs for starters only.
            Invoke("UpdateRaceStarterGraphic", 5f);
            race = startThisRace.GetComponent<Race>();

        }
	}

    void CheckpointParticle()
    {

        GameObject pl = GameObject.Find("Player");
        GameObject p = Instantiate(Resources.Load<GameObject>("Particle CheckpointPass"), pl.transform.position, Quaternion.identity);
        p.transform.parent = pl.transform;
    }

    /// <summary>
    /// Checks for a player racer to pass this checkpoint.
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerEnter(Collider other)
    {
        Racer racer = other.transform.GetComponent<Racer>();
        
        if (racer != null) //We passed a checkpoint.
        {
            // Starting only happens when no race is current, so a starter cannot interrupt a
            // running race.
            if(RaceManager.currentRace == null && startThisRace != null)
            {
                OnStartRace?.Invoke(startThisRace.name);
                TimesManager.ins.BeginTimer();
                startThisRace.SetActive(true);
                RaceManager.currentRace = startThisRace;

                // Feedback
                WaveRider.MakeSound(transform, "random/checkpointpass", 0.8f);
                UINotification.instance.SetRaceNotification(LanguageManager.ins.Get("raceStart"));
                
                //Make this point the new spawn point
                racer.SetRespawn();
                racer.checkpoint = 0;
                racer.lap = 0;
                // The racer's clock starts at this checkpoint's extraTime. That value is also
                // stored as lastTimeAdd, which RespawnPlayer uses to restore time.
                racer.timeleft = extraTime;
                racer.lastTimeAdd = extraTime;

                Race startedRace = startThisRace.GetComponent<Race>();


                CheckpointParticle();
                // This lights the new race's first checkpoint marker, because checkpoint was just
                // reset to 0.
                startedRace.UpdateCheckpointGraphics();

                // The starter hides itself so the same pass cannot start the race twice.
                gameObject.SetActive(false);

                return;
            }

            // CheckPass returns false for out-of-order checkpoints or when not driving, so no
            // particle appears then.
            if (race.CheckPass(other.transform, transform, extraTime) == true)
            {
                CheckpointParticle();
            }

            

        }

    }

    void UpdateRaceStarterGraphic()
    {
        if(RaceManager.currentRace == null)
        {
            transform.GetChild(0).gameObject.SetActive(true);

        } else
        {
            transform.GetChild(0).gameObject.SetActive(false);
        }

        // It reschedules itself, so the marker keeps showing only while no race is current.
        Invoke("UpdateRaceStarterGraphic", 5f);
    }

    void Update()
    {
        
    }
}
