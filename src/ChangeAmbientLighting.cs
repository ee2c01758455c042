/*
 * Sets the scene-wide ambient light color, either to a color passed in or to the stored field c.
 */
using UnityEngine;

public class ChangeAmbientLighting : MonoBehaviour
{
    public Color c;
    public void SwitchAmbientColor(Color col)
    {
        RenderSettings.ambientLight = col;
    }

    public void SwitchAmbientColorToC()
    {
        RenderSettings.ambientLight = c;
    }
}
