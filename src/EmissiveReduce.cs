using UnityEngine;

public class EmissiveReduce : MonoBehaviour
{
    public float reduce = 0.8f;
    Material m;
    private void Start()
    {
        // sharedMaterial means the fade applies to every renderer using this material.
        m = GetComponent<MeshRenderer>().sharedMaterial;
    }

    public void MaxIntensity(float intensity = 3)
    {
        m.SetColor("_EmissionColor", Color.white * intensity);
    }

    private void Update()
    {
        Color c = m.GetColor("_EmissionColor");
        // Drops by 5 per second per channel down to 0, so intensity 3 fades in 0.6 s.
        c.r = Mathf.Max(c.r - 5 * Time.deltaTime, 0);
        c.g = Mathf.Max(c.g - 5 * Time.deltaTime, 0);
        c.b = Mathf.Max(c.b - 5 * Time.deltaTime, 0);
        m.SetColor("_EmissionColor", c);
    }
}
