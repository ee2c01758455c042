using UnityEngine;
using UnityEngine.UI;

public class UITimeA : MonoBehaviour
{
	public Text tbest;
	public Text t;
	TimesManager tm;
	string s1, s2;
	// Use this for initialization
	void Start () 
	{
		tm = TimesManager.ins;
		s1 = LanguageManager.ins.Get("time_best");
		s2 = LanguageManager.ins.Get("time_time");
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Labels are fetched once at start, so a language change shows after a restart.
		tbest.text = s1 + " " + tm.bestTimeConverted;	
		t.text = s2 + " " + tm.ConvertTime(tm.currentTime);
	}
}
