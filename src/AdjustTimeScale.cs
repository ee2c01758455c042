using UnityEngine;
using TMPro;

public class AdjustTimeScale : MonoBehaviour
{
    private TextMeshProUGUI textMesh;

    // Start is called before the first frame update
    void Start()
    {
        textMesh = GetComponent<TextMeshProUGUI>();
    }

    // Update is called once per frame
    void Update()
    {
        // If scroll forward, add speed to the time ?
        if (Input.GetAxis("Mouse ScrollWheel") > 0f)
        {
            // Speed-up stops once the scale reaches about normal time, 1.
            if (Time.timeScale < 1f)
            {
                Time.timeScale += 0.1f;
            }
            // The physics step scales with time so fixed updates keep pace per real second: at 0.5
            // the step is 0.01.
            Time.fixedDeltaTime = 0.02f * Time.timeScale;

            // Just for debug purposes
            if (textMesh != null)
            {
                textMesh.text = "Time Scale : " + System.Math.Round(Time.timeScale, 2);
            }
        }
        // If scroll backwards, decrease speed to the time ?
        else if(Input.GetAxis("Mouse ScrollWheel") < 0f)
        {
            // Only decreases from 0.2 or more, so one step never takes the scale below about 0.1.
            if (Time.timeScale >= 0.2f)
            {
                Time.timeScale -= 0.1f;
            }
            Time.fixedDeltaTime = 0.02f * Time.timeScale;

            // Just for debug purposes
            if (textMesh != null)
            {
                textMesh.text = "Time Scale : " + System.Math.Round(Time.timeScale, 2);
            }
        }
    }

    /// <summary>
    /// Restores normal time and the 0.02 base step that the wheel handlers scale from.
    /// </summary>
    void OnApplicationQuit()
    {
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.02f;
    }
}
