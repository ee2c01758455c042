/*
 * Spawns one particle system at Start and reuses it. Each collision with a Player-tagged object,
 * or a direct child of one, moves the system to the first contact point and emits 5 particles.
 */
using UnityEngine;

public class PlayerCollisionParticles : MonoBehaviour
{
    public GameObject particleToSpawn;
    ParticleSystem myparticle;
    private void Start()
    {
        GameObject go = Instantiate(particleToSpawn, transform.position, Quaternion.identity);
        myparticle = go.GetComponent<ParticleSystem>();
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.transform.CompareTag("Player") || (other.transform.parent != null && other.transform.parent.CompareTag("Player")))
        {
            myparticle.transform.position = other.GetContact(0).point;
            myparticle.Emit(5);
        }
    }
}
