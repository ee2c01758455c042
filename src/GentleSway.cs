using UnityEngine;

public class GentleSway : MonoBehaviour
{

    Vector3 initRot;
    public float forceX;
    public float forceZ = 1;
    // Start is called before the first frame update
    void Start()
    {
        initRot = transform.eulerAngles;
    }

    // Update is called once per frame
    void Update()
    {
        // Both axes share one sine, so X and Z sway in phase, each up to force degrees.
        float x = forceX * Mathf.Sin(Time.timeSinceLevelLoad);
        float z = forceZ * Mathf.Sin(Time.timeSinceLevelLoad);
        transform.eulerAngles = new Vector3(initRot.x + x, initRot.y , initRot.z + z);
    }
}
