/*
 * Shows a rider selection screen. Full horizontal input steps through the riders array with
 * wraparound, at most once per half second. Each step refreshes the name and backstory text and
 * restarts the backstory scroll. The chosen rider's handle is written to PlayerPrefs every frame,
 * and Submit or Cancel switches the object groups back to the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIShowRoom : MonoBehaviour 
{
	public Text nameText;
	public Text storyText;
	public Image TSbar;
	public Image ACCbar;
	public Image STEERbar;
	public Image DCbar;
	public Text boostTypeText;

	public RiderData[] riders;
	int riderIndex = 0;
	public GameObject[] mainMenuObjects;
	public GameObject[] showRoomObjects;
	public float lastSwitch;

	// Use this for initialization
	void Start () 
	{
		int i = 0;
		foreach(RiderData r in riders)
		{
			// Falls back to index 0 when no rider matches the saved handle, which defaults to
			// mentality.
			if(r.Handle == PlayerPrefs.GetString("selectedRider", "mentality"))
			{	riderIndex = i; break; }
			else
			i++;
		}
		UpdateUITexts();
	}

	void UpdateUITexts()
	{
		RiderData rd = riders[riderIndex];

		nameText.text = rd.Name;
		storyText.text = rd.Backstory;
		storyText.GetComponent<UITextScroll>().ResetPosition();
	}
	
	void ExitShowRoom()
	{
		foreach(GameObject g in mainMenuObjects)
		{	g.SetActive(true); }
		foreach(GameObject g in showRoomObjects)
		{	g.SetActive(false); }
	}

	// Update is called once per frame
	void Update () 
	{
		float h = Input.GetAxis("Horizontal");
		if(lastSwitch > 0.5f)
		{
			if(h >= 1.0f)
			{
				riderIndex++;
				if(riderIndex >= riders.Length)
				{	riderIndex = 0; }
				lastSwitch = 0.0f;
				UpdateUITexts();
			}
			else if(h <= -1.0f)
			{
				riderIndex--;
				if(riderIndex < 0)
				{	riderIndex = riders.Length - 1; }
				lastSwitch = 0.0f;
				UpdateUITexts();
			}
		}
		else{ lastSwitch += Time.deltaTime; }

		PlayerPrefs.SetString("selectedRider", riders[riderIndex].Handle);

		if(Input.GetButtonDown("Submit") || Input.GetButtonDown("Cancel"))
		{	ExitShowRoom(); }
	}
}
