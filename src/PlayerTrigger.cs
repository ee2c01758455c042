/*
 * Tracks whether a Player-tagged collider is inside this trigger. IsPlayerOnTrigger is set on
 * enter and cleared on exit.
 */
using UnityEngine;

public class PlayerTrigger : MonoBehaviour
{

    public bool IsPlayerOnTrigger;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            IsPlayerOnTrigger = true;
            
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (IsPlayerOnTrigger && other.CompareTag("Player"))
        {
            IsPlayerOnTrigger = false;
            
        }
    }
}
