using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Looks up the player's ControlVehicle and its own Text at start.
/// </summary>
public class UIPhase : MonoBehaviour 
{
	ControlVehicle player;
	Text t;
	// Use this for initialization
	void Start () 
	{
		player = GameObject.Find("Player").GetComponent<ControlVehicle>();
		t = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
