/*
 * LaunchTutorial hides each tutorial object up to the first whose name contains the given text,
 * ignoring case, then shows that one and plays a sound. Objects after it are left as they were.
 */
using UnityEngine;

public class UITutorial : MonoBehaviour 
{
	GameObject cam;
	public GameObject[] tutorials;

	public static UITutorial main;

	// Use this for initialization
	void Start () 
	{
		// The first instance to start fills the static main from the object tagged MainTutorial.
		if(main == null)
		{	main = GameObject.FindGameObjectWithTag("MainTutorial").GetComponent<UITutorial>(); }
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	void GetCamera()
	{
		cam = Camera.main.gameObject;
	}

	void LookAtCamera()
	{
		transform.LookAt(cam.transform);
	}

	public void LaunchTutorial(string tutorialname)
	{
		foreach(GameObject g in tutorials)
		{
			g.SetActive(false);
			if(g.name.ToLower().Contains(tutorialname.ToLower()))
			{	g.SetActive(true); WaveRider.MakeSound(Camera.main.transform, "snd_tutorialsound"); return; }
		}

		Debug.Log("Couldn't find tutorial with name " + tutorialname + ". Don't sweat it. It's a pretty common mistake.");
	}


}
