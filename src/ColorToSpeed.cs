/*
 * Each frame, drives this object's particle system from the ControlVehicle on the object named
 * Player, which Start finds once. Either emission is on only while boosting, or the start color
 * alpha follows the player's last speed.
 */
using UnityEngine;

public class ColorToSpeed : MonoBehaviour
{
    ControlVehicle player;
    ParticleSystem ps;
    public bool justActivate = false;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("Player").GetComponent<ControlVehicle>();
        ps = GetComponent<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        // Module structs are handles into the particle system, so setting their properties changes
        // the system directly.
        ParticleSystem.MainModule psmain = ps.main;
        ParticleSystem.EmissionModule psEmission;
        if (justActivate)
        {
            psEmission = ps.emission;
            psEmission.enabled = player.IsBoosting();
        }

        else
        {
            float v = 0 + player.lastSpd;
            if (player.IsBoosting())
            {
                v = 1;
            }
            psmain.startColor = new Color(1, 1, 1, v);
        }

    }
}
