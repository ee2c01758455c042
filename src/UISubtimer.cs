/*
 * Shows the time of the named TimesManager subtimer and fetches the subtimer again whenever one is
 * created or begins. The text is left unchanged while the lookup returns null.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISubtimer : MonoBehaviour 
{
	Text t;
	public string subtimerName = "hardcore";
	TimesManagerTimer subtimer;
	TimesManager tm;
	// Use this for initialization
	void Start () 
	{
		t = GetComponent<Text>();
		tm = TimesManager.ins;
		AttachSubtimer();
		TimesManager.SubtimerCreated += AttachSubtimer;
		TimesManager.SubtimerBegan += AttachSubtimer;
	}
	
	/// <summary>
	/// Unsubscribes so the static events stop calling into this destroyed component.
	/// </summary>
	void OnDestroy()
	{
		TimesManager.SubtimerBegan -= AttachSubtimer;
		TimesManager.SubtimerCreated -= AttachSubtimer;
	}

	void AttachSubtimer()
	{
		subtimer = tm.getSubtimer(subtimerName);
	}

	// Update is called once per frame
	void Update () 
	{
		if(subtimer == null)
		{	return; }
		t.text = tm.ConvertTime(subtimer.time);
	}
}
