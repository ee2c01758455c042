using UnityEngine;

public class FogController : MonoBehaviour
{
    public void EnableFog()
    {
        RenderSettings.fog = true;
    }

    public void DisableFog()
    {
        RenderSettings.fog = false;
    }
}
