using UnityEngine;
using UnityEngine.UI;

public class UITimeA : MonoBehaviour
{
	public Text tbest;
	public Text t;
	TimesManager tm;
	string bestLabel, timeLabel;
	// Use this for initialization
	void Start () 
	{
		tm = TimesManager.ins;
		bestLabel = LanguageManager.ins.Get("time_best");
		timeLabel = LanguageManager.ins.Get("time_time");
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Labels are fetched once at start, so a language change shows after a restart.
		tbest.text = bestLabel + " " + tm.bestTimeConverted;	
		t.text = timeLabel + " " + tm.ConvertTime(tm.currentTime);
	}
}
