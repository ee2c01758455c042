using UnityEngine;
using UnityEngine.UI;

public class UITourism : MonoBehaviour 
{
	Text t;
	string enabled;
	string disabled;

	// Use this for initialization
	void Start () 
	{
		t = GetComponent<Text>();
		enabled = LanguageManager.ins.Get("on");
		disabled = LanguageManager.ins.Get("off");
	}
	
	// Update is called once per frame
	void Update () 
	{
		t.text = disabled;
		// Shows the localised on/off label for WaveRider.tourism each frame.
		if(WaveRider.tourism)
		{	t.text = enabled; }
	}
}
