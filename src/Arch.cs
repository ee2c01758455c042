/*
 * Raises the static OnEnteredBall event with the score-ball achievement each time a Ball-tagged
 * collider enters this trigger.
 */
using static SteamAchievements;
using UnityEngine;

public class Arch : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Ball"))
        {
            OnEnteredBall?.Invoke(Achievement.ACH_SCORE_BALL);
        }
    }

    public static event System.Action<Achievement> OnEnteredBall = delegate { };
}
