// Stand-in for Unity's small leftovers (FormerlySerializedAs, the SocialPlatforms namespace) and the reset of the periphery's global settings.
namespace UnityEngine.Serialization
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class FormerlySerializedAsAttribute : System.Attribute
    {
        /// <summary>
        /// The old name is dropped here; Unity keeps it in the attribute's oldName property.
        /// </summary>
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}

namespace UnityEngine.SocialPlatforms
{
    internal static class Namespace { }
}

namespace UnityEngine
{
    internal static class Periphery
    {
        internal static void Reset()
        {
            Screen.SetResolution(Screen.defaultResolution.width, Screen.defaultResolution.height, true);
            QualitySettings.vSyncCount = 1;
            QualitySettings.antiAliasing = 0;
            RenderSettings.ambientLight = new Color(0.212f, 0.227f, 0.259f, 1);
            RenderSettings.skybox = null;
            RenderSettings.fog = false;
            AudioListener.pause = false;
            EventSystems.EventSystem.Reset();
            UI.Text.live.Clear();
        }
    }
}
