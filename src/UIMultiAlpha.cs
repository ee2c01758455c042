/*
 * Fades every Text and Image on this object and its children to clear over 1 s. MultiClear does
 * this immediately, while Queue schedules it after a delay; UIControllerTutorial queues it 7 s
 * after spawning a prompt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIMultiAlpha : MonoBehaviour
{
    
    public void Queue(float delay)
    {
        // Each call schedules its own fade by method name, so calling Queue twice fades twice.
        Invoke("MultiClear", delay);
    }
    public void MultiClear()
    {
        float fadeTime = 1;
        // By default only active children are collected, and components on this object itself are
        // included.
        var allText = GetComponentsInChildren<Text>();
        var allImage = GetComponentsInChildren<Image>();

        foreach (Text t in allText)
        {
            t.DOColor(Color.clear, fadeTime);
        }
        foreach (Image t in allImage)
        {
            t.DOColor(Color.clear, fadeTime);
        }
    }
}
