using UnityEngine;

public class LookAtTheCamera : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Camera.main is null when no camera is tagged MainCamera; turning is skipped then.
        if(Camera.main != null)
        {
            transform.LookAt(Camera.main.transform);
        }
    }
}
