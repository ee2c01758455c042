using UnityEngine;

public class DissolveSphere : MonoBehaviour
{
    Material mat;
    // Start is called before the first frame update
    void Start()
    {
        mat = GetComponent<Renderer>().material;
    }

    // Update is called once per frame
    void Update()
    {
        // Sine's -1..1 is mapped to 0..1: at t=0 the amount is 0.5, at t≈1.57 it is 1.
        float dissolveAmount = (Mathf.Sin(Time.time) / 2) + 0.5f;
        mat.SetFloat("_DissolveAmount", dissolveAmount);
    }
}
