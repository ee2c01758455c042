/*
 * Holds one racer's progress: the next checkpoint index, lap, deaths and remaining time, plus the
 * pose to respawn at. Each frame, while a race is current, it counts timeleft down and calls the
 * race's TimeOut once time runs out during the Driving state. The first Racer to run Start becomes
 * the static instance that other scripts use.
 */
using System.Collections.Generic;
using UnityEngine;

public class Racer : MonoBehaviour
{
    /// <summary>
    /// This is the index of the next checkpoint to pass. A value of -1 stops the countdown and
    /// sends Update into the timeout branch.
    /// </summary>
    public int checkpoint;
    public int lap;
    public int deaths;
    public float timeleft;
    private Race race;
    public bool isPlayer;
    List<float> laptimes = new List<float>();
    //respawns
    public Vector3 respawnPosition;
    public Quaternion respawnRotation;
    public Quaternion respawnParentRotation;
    //How much time the last checkpoint transfered to the player? 30 seconds daddy.
    public float lastTimeAdd = 30f;
    public static Racer instance;
    void Start()
    {
        // The position and rotation come from the parent vehicle, and this object's local rotation
        // is stored separately, so UseRespawn can restore both.
        respawnPosition = transform.parent.position;
        respawnRotation = transform.localRotation;
        respawnParentRotation = transform.parent.rotation;

        // Only the first Racer becomes instance; later ones leave it unchanged.
        if (instance == null)
            instance = this;
    }

    public void AddTime(float t)
    {
        timeleft += t;
        // Only the latest bonus is kept, not a running total.
        lastTimeAdd = t;
    }

    /// <summary>
    /// When the player takes a hit, see you back at the checkpoint!
    /// </summary>
    public void UseRespawn()
    {
        WaveRider.MakeSound(Camera.main.transform, "snd_glitch", 1.0f);
        RacingCamera.instance.Glitch();
        transform.parent.position = respawnPosition;
        transform.localRotation = respawnRotation;
        transform.parent.rotation = respawnParentRotation;

        // Zeroing velocity stops the vehicle from carrying its crash speed out of the respawn
        // point.
        transform.parent.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;

    }

    public void SetRespawn()
    {
        respawnPosition = transform.parent.position;
        respawnRotation = transform.localRotation;
        respawnParentRotation = transform.parent.rotation;

    }

    public void UpdateCheckGraphics()
    {
        if (isPlayer)
        {
            foreach (Transform t in race.checkpoints)
            {
                t.GetChild(0).gameObject.SetActive(false);
            }

            race.checkpoints[checkpoint].GetChild(0).gameObject.SetActive(true);
        }
    }

	void Update ()
    {
        if (RaceManager.currentRace != null) {
            // The Race is looked up once per race and dropped when no race is current.
            if (race == null) {
                race = RaceManager.currentRace.GetComponent<Race>();
            }
        }
        else {
            race = null;
        }

        //Time Management
        if (RaceManager.currentRace != null)
        {
            // When timeleft reaches 0 the countdown stops. TimeOut moves the state away from
            // Driving, so it is called once per timeout and not every frame.
            if (timeleft > 0 && checkpoint != -1)
            {
                timeleft -= Time.deltaTime;
            }
            else
            {
                //Player's time ran out.
                if (WaveRider.state == WaveRider.GameState.Driving)
                {
                    race.TimeOut();
                }
            }

        }
	}
}
