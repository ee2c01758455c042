/*
 * Swaps this renderer's material whenever the static WaveRider.state changes: setsThisMaterial
 * while it equals thisGamestate, alternativeMaterial otherwise. Nothing is applied at Start, so
 * the renderer keeps its initial material until the first state change.
 */
using UnityEngine;

public class MaterialGamestate : MonoBehaviour
{
    public WaveRider.GameState thisGamestate;
    public Material setsThisMaterial;
    public Material alternativeMaterial;

    WaveRider.GameState lastGamestate;

    MeshRenderer mr;
    // Start is called before the first frame update
    void Start()
    {
        mr = GetComponent<MeshRenderer>();
        lastGamestate = WaveRider.state;
    }


    void Update()
    {
        if (WaveRider.state != lastGamestate)
        {
            if (WaveRider.state == thisGamestate)
                mr.material = setsThisMaterial;
            else
                mr.material = alternativeMaterial;
        }
        lastGamestate = WaveRider.state;
    }
}
