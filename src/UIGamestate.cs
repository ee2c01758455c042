/*
 * Shows opensThis only while WaveRider.state equals thisState. Pressing U toggles showUI, which
 * hides it regardless of state; every instance reads U independently.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIGamestate : MonoBehaviour
{
    public WaveRider.GameState thisState;

    public GameObject opensThis;
    public bool showUI = true;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.U))
		{
            showUI = !showUI;
		}

        if (showUI)
		{
            if (WaveRider.state == thisState)
            {
                // SetActive is called only when the active state needs to change.
                if (!opensThis.activeSelf)
                {
                    // showUI is always true inside this branch, so this activates the object.
                    opensThis.SetActive(showUI);
                }
            }
            else
            {
                if (opensThis.activeSelf)
                {
                    opensThis.SetActive(false);
                }
            }
        }
		else
		{
            // While hidden, deactivation is repeated every frame.
            opensThis.SetActive(false);
		}

    }
}
