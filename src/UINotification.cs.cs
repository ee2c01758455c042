using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Rewired;

public class UINotification : MonoBehaviour {

	private Text t;
    public Text tbg;
    public static UINotification instance;
	// Use this for initialization
	void Awake () {
        instance = this;
        t = GetComponent<Text>();
    }
	
	public void SetRaceNotification(string text)
	{
		if (t == null)
		{
			Debug.LogError("UI/Racing/RaceNotification does not have a Text component attached.");
		}

		t.text = text;
        tbg.text = text;
        // Earlier pending clears are not cancelled, so after a repeat call the text can clear
        // sooner than 5s.
        Invoke("ResetText", 5);
    }

    void ResetText()
    {
        t.text = "";
        tbg.text = "";
    }
	

}
