// Stand-in for Aura 2 (volumetric lighting): the camera component holding its fog density settings.
using UnityEngine;

namespace Aura2API
{
    public class BaseSettings
    {
        public bool useDensity = true;
        public float density = 0.25f;
    }

    public class FrustumSettings
    {
        public BaseSettings baseSettings = new BaseSettings();
    }

    public class AuraCamera : MonoBehaviour
    {
        public FrustumSettings frustumSettings = new FrustumSettings();
    }
}
