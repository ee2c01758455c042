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
        // Drops an earlier pending clear so each notice stays its full 5s.
        CancelInvoke("ResetText");
        Invoke("ResetText", 5);
    }

    void ResetText()
    {
        t.text = "";
        tbg.text = "";
    }
	

}
