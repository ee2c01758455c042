// Stand-in for Unity's Post Processing Stack v2 (UnityEngine.Rendering.PostProcessing): the layer, profile and preset names scripts refer to.
namespace UnityEngine.Rendering.PostProcessing
{
    public enum ScreenSpaceReflectionPreset { Low, Medium, High, Overkill, Custom }

    public class PostProcessProfile : ScriptableObject { }

    public class PostProcessLayer : MonoBehaviour { }
}
