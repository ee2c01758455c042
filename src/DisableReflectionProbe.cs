using UnityEngine;

public class DisableReflectionProbe : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Renders the probe once at start, only when the REFLECTIONS preference is nonzero.
        if(PlayerPrefs.GetInt("REFLECTIONS", 0) != 0)
        {
            GetComponent<ReflectionProbe>().RenderProbe();
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
