/*
 * Health display driven by the ControlVehicle on "Player". Bloom mode flickers alpha while
 * boosting. Otherwise val = health / spawnHealth drives either a sliding bar or a fill tween, and
 * the bar turns red while it is still catching up to a drop. Below 40% health the fill mode stays
 * red and blinks lowHealthTexts.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIHealth : MonoBehaviour
{
    public bool isBloom = false;
    ControlVehicle player = null;

    RectTransform t = null;
    Color initcol;
    Image img = null;
    public bool isTransform = false;

    public Text[] lowHealthTexts;

    float lastVal;

    void Start()
    {
        player = GameObject.Find("Player").GetComponent<ControlVehicle>();
        t = GetComponent<RectTransform>();
        img = GetComponent<Image>();
        initcol = img.color;
    }

    // Update is called once per frame
    void Update()
    {
        if (isBloom)
        {
            float alpha = 0;

            if (player.IsBoosting())
            {
                // Alpha is drawn from a range of 0.8 to 2.
                alpha = Random.Range(0.8f, 2f);
            }

            img.DOColor(new Color(img.color.r, img.color.g, img.color.b, alpha), 1f);
        }
       else
        {
            // For example, 30 health out of a spawnHealth of 100 gives 0.3.
            float val = player.health / player.spawnHealth;

            if (isTransform)
            {
                Vector2 pos = t.anchoredPosition;

                // Same mapping as UIBoost: 0 places the bar at minus half its width, and 1 places
                // it at 0.
                float targetValue = -t.rect.width / 2 + t.rect.width / 2 * val;

                pos.x = Mathf.Lerp(pos.x, targetValue, 0.1f);

                t.anchoredPosition = pos;
                // The bar shows red only while it is still sliding left toward a lower target,
                // meaning health has just dropped; rising health keeps the initial colour.
                if (targetValue < pos.x - 0.1f)
                {
                    img.color = Color.red;
                } else
                {
                    img.color = initcol;
                }
            }
			else
			{
                img.DOFillAmount(val, 1f);
                // The fill lags the real value over 1 s, so a drop of more than 0.01 below the
                // current fill shows red until the tween catches up.
                if (val < img.fillAmount - 0.01f)
                {
                    img.color = Color.red;
                } else
                {
                    img.color = initcol;
                }

                // The 40% threshold overrides the lag colour; for example, 39 out of 100 stays
                // red.
                if (player.health < player.spawnHealth * 0.4f)
                {
                    img.color = Color.red;

                    foreach (Text t in lowHealthTexts)
					{
                        Color c = t.color;
                        // The ceiling of sin(8t) is 1 on the positive half of the wave and 0 on
                        // the rest, so the texts blink fully on and off roughly every 0.79 s.
                        c.a = Mathf.CeilToInt(Mathf.Sin(Time.timeSinceLevelLoad * 8));
                        t.color = c;
                    }
                } else
				{

                    foreach (Text t in lowHealthTexts)
                    {
                        Color c = t.color;
                        // The warning texts are hidden whenever health is at or above 40%.
                        c.a = 0;
                        t.color = c;
                    }
                }
			}

            

        }
        
    }
}
