// Stand-in for Colorful FX (camera image effects): components holding the effect settings the scripts set.
using UnityEngine;

namespace Colorful
{
    /// <summary>
    /// These effects only hold settings and draw nothing, unlike Colorful FX, whose effects process
    /// the rendered camera image.
    /// </summary>
    public abstract class BaseEffect : MonoBehaviour
    {
    }

    public class LensDistortionBlur : BaseEffect
    {
        public float CubicDistortion = 0f;
    }

    public class FastVignette : BaseEffect
    {
        public float Darkness = 0f;
    }

    public class Glitch : BaseEffect
    {
        public class InterferenceSettings
        {
            public float Density = 0f;
        }

        public class TearingSettings
        {
            public float Intensity = 0f;
        }

        public InterferenceSettings SettingsInterferences = new InterferenceSettings();
        public TearingSettings SettingsTearing = new TearingSettings();
    }

    public class HueSaturationValue : BaseEffect
    {
        public float MasterHue = 0f;
    }

    public class Negative : BaseEffect
    {
        public float Amount = 1f;
    }

    public class GaussianBlur : BaseEffect
    {
        public int Passes = 1;
        public float Amount = 1f;
        public float Downscaling = 1f;
    }

    public class TVVignette : BaseEffect
    {
    }

    public class AnalogTV : BaseEffect
    {
    }

    public class Convolution3x3 : BaseEffect
    {
    }

    public class WaveDistortion : BaseEffect
    {
    }

    public class VintageFast : BaseEffect
    {
    }
}
