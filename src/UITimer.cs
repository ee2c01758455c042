/*
 * Shows the racer's remaining time during a race and clears the text otherwise. Below 10 seconds,
 * or while the player slows time, the label switches to one decimal, changes colour and eases
 * toward y -150. Slowing time also adds 2.5 times the frame time to the timer. A beep plays on
 * readings ending in .0 at most every half second, and only while driving.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITimer : MonoBehaviour 
{
	Racer racer;
	ControlVehicle player;
	RectTransform _rectTransform;
	Text t;
	// Use this for initialization
	void Start () 
	{
		_rectTransform = GetComponent<RectTransform>();
		player = GameObject.Find("Player").GetComponent<ControlVehicle>();
		racer = GameObject.Find("Player").transform.GetChild(0).GetComponent<Racer>();
		t = GetComponent<Text>();
	}

	float lastBeep = 0.1f;
	
	// Update is called once per frame
	void Update () 
	{
		if(RaceManager.currentRace != null)
		{
			string end = "00";
			float height = -20;
			t.color = Color.white;
			if(racer.timeleft < 10)
			{ 	t.color = Color.red; end = "0.0"; height = -150;}
			if(player.isSlowingTime)
			{	t.color = Color.green; racer.timeleft += Time.deltaTime * 2.5f; end = "0.0"; height = -150;}

			t.text = racer.timeleft.ToString(end);

			if(t.text.EndsWith(".0"))
			{
				if(lastBeep > 0.5f)
				{
					if(WaveRider.state == WaveRider.GameState.Driving)
					{
						GetComponent<AudioSource>().Play();
						lastBeep = 0;
					}
				}
			}
			Vector2 ap = _rectTransform.anchoredPosition;
			ap.y = Mathf.Lerp(ap.y, height, 0.2f);
			_rectTransform.anchoredPosition = ap;
			lastBeep += Time.deltaTime;
		}
		else
		{	t.text = ""; }
	}
}
