/*
 * Animates a HUD group and shades ability icons. With punching enabled, pressing Boost jolts the
 * group left and releasing it jolts the group right through DOTween. If a Player object was found
 * at start, the time and heal icons dim to 0.1 grey while their cooling flags are set and stay
 * white otherwise.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UISpeedGroup : MonoBehaviour 
{

    public bool enablePunch = true;

    RectTransform r;
	Vector3 pos;
	ControlVehicle player;
    public Image timeControlIndicator;
    public Image healControlIndicator;
    public Image driftControlIndicator;

	
	void Start () 
	{
		r = GetComponent<RectTransform>();
		pos = r.position;
		GameObject go = GameObject.Find("Player");
		if(go != null)
		{
			player = go.GetComponent<ControlVehicle>();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (enablePunch == true)
        {
            if (Input.GetButtonDown("Boost"))
            {
                // Punch of 5 units over 0.25 seconds, with 10 vibrations and elasticity 1.
                r.DOPunchPosition(Vector3.left * 5, 0.25f, 10, 1);
            }
            if (Input.GetButtonUp("Boost"))
            {
                r.DOPunchPosition(Vector3.right * 4, 0.25f, 10, 1);
            }
        }
        if (player != null)
        {
            float a = 1;
            if(player.timeSlowCooling == true)
            {   a = 0.1f; }
            timeControlIndicator.color = new Color(a, a, a, 1);

            a = 1;
            if (player.healingCooling == true)
            { a = 0.1f; }
            healControlIndicator.color = new Color(a, a, a, 1);
        }
    }
}
