using UnityEngine;

/// <summary>
/// Destroys its GameObject time seconds after it starts.
/// </summary>
public class e_Destroy : MonoBehaviour
{
    public float time;

    void Start()
    {
        Destroy(gameObject, time);
    }
}
