/*
 * Keeps four post effects on the main camera and the Aura fog density off until midnight. On race
 * start it enables the DayNightCycle on this object. When that cycle raises OnMidnightStart, it
 * shortens the racing camera's far clip and waits for the end of the frame. It then stops the
 * cycle, freezing the sun, switches the effects on and raises OnEffectsEnabled.
 */
using Aura2API;
using Colorful;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class HW4Effects : MonoBehaviour
{
    Convolution3x3 _convolution;
    WaveDistortion _waveDistortion;
    VintageFast _vintage;
    AnalogTV _analog;

    public UnityEvent OnEffectsEnabled = new UnityEvent();
    public void Start()
    {
        GetEffects();
        // UseEffects relies on GetEffects having cached the camera components first.
        UseEffects(false);

        // Listeners added to these static events stay registered after this object is gone,
        // because nothing here removes them.
        RaceManager.OnRaceStarted.AddListener( () =>
        {
            GetComponent<DayNightCycle>().enabled = true;
        });

        DayNightCycle.OnMidnightStart.AddListener(()=>
        {
            StartCoroutine(MidnightEvents());
        });

        GetComponent<DayNightCycle>().waterMaterial.SetFloat("_AlbedoIntensity", 1);
        GetComponent<DayNightCycle>().waterMaterial.SetFloat("_ReflectionSaturation", 1f);
    }

    public IEnumerator MidnightEvents()
    {
        RacingCamera.instance.SetFarClippingPlane(0.3f);
        yield return new WaitForEndOfFrame();

        GetComponent<DayNightCycle>().enabled = false;
        UseEffects(true);
    }

    void UseEffects(bool use)
    {
        
        Camera.main.GetComponent<AuraCamera>().frustumSettings.baseSettings.useDensity = use;
        Camera.main.GetComponent<AuraCamera>().frustumSettings.baseSettings.density = 0.15f;
        _convolution.enabled = use;
        _waveDistortion.enabled = use;
        _vintage.enabled = use;
        _analog.enabled = use;

        if (use) OnEffectsEnabled.Invoke();
    }

    void GetEffects()
    {
        GameObject mainCam = Camera.main.gameObject;

        _convolution = mainCam.GetComponent<Convolution3x3>();
        _waveDistortion = mainCam.GetComponent<WaveDistortion>();
        _vintage = mainCam.GetComponent<VintageFast>();
        _analog = mainCam.GetComponent<AnalogTV>();
    }

    void EnableEffects()
    {        
        UseEffects(true);
    }
}
