using UnityEngine;
using UnityEngine.UI;

public class UITourism : MonoBehaviour 
{
	Text t;
	string onLabel;
	string offLabel;

	// Use this for initialization
	void Start () 
	{
		t = GetComponent<Text>();
		onLabel = LanguageManager.ins.Get("on");
		offLabel = LanguageManager.ins.Get("off");
	}
	
	// Update is called once per frame
	void Update () 
	{
		t.text = offLabel;
		// Shows the localised on/off label for WaveRider.tourism each frame.
		if(WaveRider.tourism)
		{	t.text = onLabel; }
	}
}
