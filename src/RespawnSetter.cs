/*
 * Saves the instance racer's current pose as its respawn point, if one exists.
 */
using UnityEngine;

public class RespawnSetter : MonoBehaviour
{

    public void SetRespawn()
    {
        if (Racer.instance != null) { 
            Racer.instance.SetRespawn();
        }
    }

}
