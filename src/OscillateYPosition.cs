/*
 * Bobs this object vertically around its start height, shifted by a random offset in -1..1 for
 * each instance.
 */
using UnityEngine;

public class OscillateYPosition : MonoBehaviour
{
    float myStart;

    public float factor = 0.01f;
    public float power = 25;
    Transform t;
    Vector3 startPosition;
    void Start()
    {
        myStart = Random.Range(-1f, 1f);
        t = transform;

        startPosition = t.position;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 newPos = t.position;
        // For example, factor 0.01 and power 25 swing ±25 units over a period of about 628 s.
        newPos.y = startPosition.y + myStart + Mathf.Sin(Time.timeSinceLevelLoad * factor) * power;
        t.position = newPos;
    }
}
