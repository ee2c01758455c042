/*
 * Pulses emission on the shared material, and so on every renderer using it, between -0.25 and
 * 1.25 times white, following a sine of level time.
 */
using UnityEngine;

public class EmissiveSlow : MonoBehaviour
{
    Material m;
    private void Start()
    {
        m = GetComponent<MeshRenderer>().sharedMaterial;
    }

    private void Update()
    {
        m.SetColor("_EmissionColor", Color.white * (Mathf.Sin(Time.timeSinceLevelLoad) * 0.75f + 0.5f));

    }
}
