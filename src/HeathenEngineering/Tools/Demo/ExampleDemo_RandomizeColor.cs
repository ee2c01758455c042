/*
 * Demo helper that an event can call to set a ColorVariable to a random color.
 */
namespace HeathenEngineering.Tools.Demo
{
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using Scriptable;
    using UnityEngine.Events;


    public class ExampleDemo_RandomizeColor : MonoBehaviour
    {
        public void RandomizeColor(ColorVariable target)
        {
            // With no arguments ColorHSV draws hue, saturation and value from their full ranges.
            target.SetValue(Random.ColorHSV());
        }
    }
}
