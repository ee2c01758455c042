/*
 * Rotates the sun each frame and sets a Day, Night or Midnight state from how directly the sun
 * points down. Each change raises a static event, and sunrise and sunset also switch the tagged
 * headlights. The same dot product drives sunlight intensity and the water and cloud material
 * values.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class DayNightCycle : MonoBehaviour
{
    public static DayNightState dayNightState;
    public float dayNightSpeed = 5;

    public static UnityEvent OnDayStart = new UnityEvent();
    public static UnityEvent OnNightStart = new UnityEvent();
    public static UnityEvent OnMidnightStart = new UnityEvent();

    public Transform sun;
    public List<Light> headlights = new List<Light>();

    public GameObject lowClouds;
    public GameObject highClouds;
    public Material waterMaterial;
    Material cloudMaterial;
    Material cloudHighMaterial;

    Light sunlight;
    private void Start()
    {
        dayNightState = DayNightState.Day;
        foreach(GameObject g in GameObject.FindGameObjectsWithTag("Headlights"))
        {
            headlights.Add(g.GetComponent<Light>());
        }

        sunlight = sun.GetComponent<Light>();

        // Reading .material gives each cloud renderer its own material instance, so the edits
        // below leave the shared asset alone.
        cloudMaterial = lowClouds.GetComponent<MeshRenderer>().material;
        cloudHighMaterial = highClouds.GetComponent<MeshRenderer>().material;
    }

    bool lights = false;

    void ToggleLights()
    {
        lights = !lights;
        foreach (Light l in headlights)
        {
            l.enabled = lights;
        }
    }

    private void Update()
    {
        sun.transform.Rotate(dayNightSpeed * Time.deltaTime, 0, 0);

        // dot is 1 when the sun points straight down, 0 at the horizon and -1 straight up. For
        // example, dot 0.5 gives clamp(1.5) = 0.8 intensity, and dot -0.6 gives 0.4.
        float dot = Vector3.Dot(sun.transform.forward, Vector3.down);
        sunlight.intensity = Mathf.Clamp(dot +1, 0, 0.8f);

        if(dot < 0 && dayNightState == DayNightState.Day)
        {
            dayNightState = DayNightState.Night;
            OnNightStart.Invoke();
            ToggleLights();
        }

        if (dot > 0 && dayNightState == DayNightState.Night)
        {
            dayNightState = DayNightState.Day;
            OnDayStart.Invoke();
            ToggleLights();
        }

        // Midnight is entered from Day or Night once dot drops below -0.9. This check runs after
        // the Night switch, so both events can fire in one frame.
        if(dot < -0.9f && dayNightState != DayNightState.Midnight)
        {
            dayNightState = DayNightState.Midnight;
            OnMidnightStart.Invoke();
        }

        waterMaterial.SetFloat("_AlbedoIntensity", dot*1.2f);
        waterMaterial.SetFloat("_ReflectionSaturation", dot*1.2f);

        cloudMaterial.SetColor("_CloudColor", new Color(1,1,1,dot));
        cloudHighMaterial.SetColor("_CloudColor", new Color(0.8f,0.8f,0.8f,dot));

    }
    
    public enum DayNightState
    {
        Day, Night, Midnight
    }
}
