using UnityEngine;

public class FlickerMatOnColl : MonoBehaviour
{
    public int frames = 30;
    int working;
    Material m;

    Color initcolor;
    // Start is called before the first frame update
    void Start()
    {
        m = GetComponent<MeshRenderer>().material;
        initcolor = m.GetColor("_EmissionColor");
    }

    /// <summary>
    /// Each hit restarts the count; 30 frames last 0.5 s at 60 fps.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        working = frames;
    }

    // Update is called once per frame
    void Update()
    {
        if(working > 0)
        {
            // Random gray emission; negative x gives channels below zero.
            float x = Random.Range(-1f, 1f);
            m.SetColor("_EmissionColor", new Color(x, x, x, 1));
            working--;
        }
        else
        {
            m.SetColor("_EmissionColor", initcolor);
        }
    }
}
