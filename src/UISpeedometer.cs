/*
 * Shows the player's speed as three-digit text clamped to 0 to 999. A fill Image eases toward
 * thrust divided by the actual maximum thrust, closing 15 percent of the gap each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UISpeedometer : MonoBehaviour
{
	List<Image> bars = new List<Image>();
	public int barNumber = 18;
	Image im;
	public Color OnColor;
	public Color OffColor;
	public Text textval;
	ControlVehicle player;
	// Use this for initialization
	void Start () 
	{
		im = GetComponent<Image>();
		player = GameObject.Find("Player").GetComponent<ControlVehicle>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		float max = player.ReportActualMaxThrust();
		textval.text = Mathf.Clamp(player.GetSpd(), 0, 999).ToString("000");
		float thrustRatio = (player.thrust / max);
		im.fillAmount = Mathf.Lerp(im.fillAmount, thrustRatio, 0.15f);
		
		// Each channel is the thrust ratio held between the off and on colour channels, e.g. ratio
		// 0.5 between bounds 0.2 and 0.9 stays 0.5.
		float r = Mathf.Clamp(thrustRatio, OffColor.r, OnColor.r);
		float g = Mathf.Clamp(thrustRatio, OffColor.g, OnColor.g);
		float b = Mathf.Clamp(thrustRatio, OffColor.b, OnColor.b);	
		float a = Mathf.Clamp(thrustRatio, OffColor.a, OnColor.a);	

		Color bc = new Color(r,g,b,a);
		im.color = bc;
	}
}
