// Stand-in for Unity's rendering side (renderers, materials, lights, cameras, probes, animator, render and screen settings): holds the values scripts set and read.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        internal Renderer owner;

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            floats = new Dictionary<string, float>(source.floats);
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public float GetFloat(string property) => floats.TryGetValue(property, out float v) ? v : 0;
        public void SetFloat(string property, float value) => floats[property] = value;
        public Color GetColor(string property) => colors.TryGetValue(property, out Color c) ? c : new Color(0, 0, 0, 0);
        public void SetColor(string property, Color value) => colors[property] = value;
    }

    public class Renderer : Component
    {
        Material[] shared = new Material[0];

        public bool enabled = true;

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set { shared = new[] { value }; }
        }

        public Material material
        {
            get { return Own(0); }
            set { sharedMaterial = value; }
        }

        Material Own(int i)
        {
            if (i >= shared.Length || shared[i] == null)
                return null;
            if (shared[i].owner != this)
                shared[i] = new Material(shared[i]) { name = shared[i].name + " (Instance)", owner = this };
            return shared[i];
        }
    }

    public class MeshRenderer : Renderer { }

    public class Light : Behaviour
    {
        public float intensity = 1;
        public float range = 10;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float farClipPlane = 1000;

        public static Camera main
        {
            get
            {
                foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = g.GetComponent<Camera>();
                    if (c != null && c.enabled)
                        return c;
                }
                return null;
            }
        }
    }

    public class ReflectionProbe : Behaviour
    {
        public int renderCount { get; private set; }

        /// <summary>
        /// Nothing is rendered here; the call only counts up and returns the count, where Unity
        /// renders the probe's cubemap and returns a render ID.
        /// </summary>
        public int RenderProbe()
        {
            renderCount++;
            return renderCount;
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// The value is dropped here; Unity stores it in the animator parameter, where transitions
        /// can test it.
        /// </summary>
        public void SetInteger(string name, int value) { }
    }

    public class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases()
        {
            UI.Text.live.RemoveAll(t => t == null);
            foreach (UI.Text t in UI.Text.live)
                t.Rebuild();
        }
    }

    public static class RenderSettings
    {
        public static Color ambientLight = new Color(0.212f, 0.227f, 0.259f, 1);
        public static Material skybox;
        public static bool fog;
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
        public static int antiAliasing;
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static class Screen
    {
        /// <summary>
        /// Four fixed modes take the place of the ones Unity reads from the display.
        /// </summary>
        static readonly Resolution[] modes =
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
            new Resolution { width = 2560, height = 1440, refreshRate = 60 },
        };

        public static Resolution[] resolutions => (Resolution[])modes.Clone();
        public static Resolution currentResolution { get; private set; } = modes[2];
        internal static Resolution defaultResolution => modes[2];
        public static int width => currentResolution.width;
        public static int height => currentResolution.height;
        public static bool fullScreen = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            currentResolution = new Resolution { width = width, height = height, refreshRate = currentResolution.refreshRate };
            fullScreen = fullscreen;
        }
    }

    public static class ColorUtility
    {
        public static string ToHtmlStringRGB(Color c) => Hex(c.r) + Hex(c.g) + Hex(c.b);
        static string Hex(float v) => Mathf.RoundToInt(Mathf.Clamp01(v) * 255).ToString("X2", CultureInfo.InvariantCulture);
    }

    public class Gradient { }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        /// <summary>
        /// Keys are joined by straight lines here; Unity interpolates along curves shaped by each
        /// key's tangents, so values between keys differ.
        /// </summary>
        public float Evaluate(float t)
        {
            if (keys.Length == 0)
                return 0;
            if (t <= keys[0].time)
                return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (t <= keys[i].time)
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
            return keys[keys.Length - 1].value;
        }
    }

    public struct UIVertex
    {
        public Vector3 position;
    }
}
