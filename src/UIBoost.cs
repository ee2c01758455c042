/*
 * Drives a boost meter image from the ControlVehicle on the object named "Player", treating a
 * boosttank value of 5 as full. isIndicator takes priority over isBloom; if neither flag is set,
 * the tank ratio drives either a sliding bar or a fill amount.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIBoost : MonoBehaviour
{
    public bool isBloom = false;
    public bool isIndicator = false;

    ControlVehicle player = null;

    RectTransform t = null;
    Image img = null;
    public bool isTransform = false;
    void Start()
    {
        player = GameObject.Find("Player").GetComponent<ControlVehicle>();
        t = GetComponent<RectTransform>();
        img = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        if (isIndicator)
        {
            if (player.boosttank > 4.9f)
            {
                // The indicator fills at 2 per second (empty to full in 0.5 s) and drains at 5 per
                // second (0.2 s); Image clamps fillAmount to 0..1.
                img.fillAmount += 2 * Time.deltaTime;
            }
            else
            {
                img.fillAmount -= 5 * Time.deltaTime;
            }
        }
        else if (isBloom)
        {
            float alpha = 0;

            if (player.IsBoosting())
            {
                alpha = Random.Range(0.8f, 1f);
            }

            // A new 0.5 s colour tween is started every frame, which gives a flickering bloom
            // while boosting and fades it out otherwise.
            img.DOColor(new Color(img.color.r, img.color.g, img.color.b, alpha), 0.5f);
        }
        else
        {
            float val = player.boosttank / 5f;

            if (isTransform)
            {
                Vector2 pos = t.anchoredPosition;

                // With a width of 200: an empty tank gives -100, half gives -50 and full gives 0.
                // The Lerp then covers 10% of the remaining gap each frame.
                float targetValue = -t.rect.width / 2 + t.rect.width / 2 * val;

                pos.x = Mathf.Lerp(pos.x, targetValue, 0.1f);

                t.anchoredPosition = pos;
            }
            else
            {

                float fadeOut = 0.5f;
                // The bar turns fully opaque only when nearly full; otherwise it sits at half
                // alpha.
                if (img.fillAmount > 0.98f)
                {
                    fadeOut = 1f;
                }

                img.DOColor(new Color(img.color.r, img.color.g, img.color.b, fadeOut), 0.1f);
                img.DOFillAmount(val, 0.5f);
            }
        }
    }
}
