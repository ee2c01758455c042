using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using TMPro;
/// <summary>
/// A Racer should use this to interface with the Race.
/// </summary>
public class RaceManager : MonoBehaviour {


    /// <summary>
    /// Holds the single active race object, or null when no race is running; other scripts test it
    /// to see if a race is on.
    /// </summary>
    public static GameObject currentRace;
    public static UnityEvent OnRaceStarted = new UnityEvent();
    public static UnityEvent OnRaceFinished = new UnityEvent();
    public static event System.Action<string> OnFinishRace = delegate { };
    public static event System.Action<string> OnStartRace = delegate { };
    public static UnityEvent OnCheckpointPassed = new UnityEvent();
    public static RaceManager ins;

    public static bool carDamaged = false;

    void Awake()
    {
        ins = this;
    }
    /// <summary>
    /// Returns the race behind the active gameobject.
    /// </summary>
    /// <returns></returns>
    public Race GetRace()
    {
        // Throws if no race is active.
        return currentRace.GetComponent<Race>();
    }

    /// <summary>
    /// Called whenever a racer passes a checkpoint
    /// </summary>
    public void PassCheckpoint()
    {
        //Update UI
        OnCheckpointPassed.Invoke();
    }

    public void StartRace(GameObject raceObject)
    {
        carDamaged = false;
        currentRace = raceObject;

        OnRaceStarted.Invoke();
        OnStartRace?.Invoke(raceObject.name);
    }

    /// <summary>
    /// Called when the race is finished. Used for sending the finished race back to the manager
    /// </summary>
    public void FinishRace()
    {
        WaveRider.state = WaveRider.GameState.FinishedSP;
        RacingCamera.instance.DetachFromPlayer();
        // The race name is lowercased for this event, while StartRace sends it unchanged.
        OnFinishRace?.Invoke(currentRace.name.ToLower());
        OnRaceFinished.Invoke();
        UINotification.instance.SetRaceNotification("Race completed!");
        TimesManager.ins.SaveTimer();
        currentRace.SetActive(false);
        currentRace = null;
    }

    public void PleaseRespawn() {
        if (currentRace != null) {
            currentRace.GetComponent<Race>().RespawnPlayer();
        }
    }

	void Update () {
		
	}
}
