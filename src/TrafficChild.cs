using UnityEngine;

/// <summary>
/// A traffic car that drives straight ahead until the player crashes into it.
/// </summary>
public class TrafficChild : MonoBehaviour
{
    public float speed = 20;
    public bool crashed;

    Rigidbody body;

    void Start()
    {
        body = GetComponentInChildren<Rigidbody>();
        if (body != null)
        {
            body.isKinematic = true;
        }
    }

    void FixedUpdate()
    {
        if (!crashed)
        {
            transform.position += transform.forward * speed * Time.fixedDeltaTime;
        }
    }

    /// <summary>
    /// Stops driving and leaves the car to physics.
    /// </summary>
    public void Crash()
    {
        crashed = true;
        if (body == null)
        {
            body = GetComponentInChildren<Rigidbody>();
        }
        if (body != null)
        {
            body.isKinematic = false;
            body.useGravity = true;
        }
    }
}
