using UnityEngine;

public class UIKeepCentered : MonoBehaviour
{
    RectTransform myRectTransform;
    // Start is called before the first frame update
    void Start()
    {
        myRectTransform = this.GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 pos = myRectTransform.anchoredPosition;

        // Closes 10% of the gap each frame: 150, 135, 121.5 and so on; the rate depends on frame
        // rate.
        pos.x = Mathf.Lerp(pos.x, 0, 0.1f);

        myRectTransform.anchoredPosition = pos;
    }
}
