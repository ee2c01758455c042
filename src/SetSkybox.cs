using UnityEngine;

public class SetSkybox : MonoBehaviour
{
    public Material toSkybox;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Replaces the scene-wide skybox material.
    /// </summary>
    public void SetSkyboxNow()
    {
        RenderSettings.skybox = toSkybox;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
