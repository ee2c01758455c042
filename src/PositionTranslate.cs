using UnityEngine;

public class PositionTranslate : MonoBehaviour
{
    public float speed = 10;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Moves along local Y at speed units per second.
        transform.Translate(0, speed * Time.deltaTime, 0);
    }
}
