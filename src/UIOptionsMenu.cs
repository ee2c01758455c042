/*
 * Drives an options screen whose button handlers change display and quality settings, save them in
 * PlayerPrefs and refresh the value labels with localized text. Start builds a width-by-height
 * list from the screen's supported resolutions and records where the current one sits.
 * CycleResolution only moves that index and the label, and setResolution applies and saves it, so
 * cycling has to come before applying. Reflections and antialiasing are stored as integers that
 * pick localized label keys. The reflection handler and SetAntialiasing also notify GameSettings
 * so other code can react.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.Rendering.PostProcessing;

public class UIOptionsMenu : MonoBehaviour 
{
	/// <summary>
	/// One entry per Screen.resolutions element, in the same order, so an index here also points
	/// into that array.
	/// </summary>
	private List<string> resolutionsList = new List<string>();
	public GameObject eraseDataButton;
	public Text resolutionValue;
	public Dropdown resolution_dd;
	public Text fullScreenValue;
	/// <summary>
	/// Index into Screen.resolutions of the resolution shown on the label; only setResolution
	/// applies it.
	/// </summary>
	int currentResolutionIndex = 0;

	public Text vsyncValue;
	public Text antialiasingValue;
	public GameObject aaO;
	public GameObject aaV;
	public GameObject aaS;
	public PostProcessProfile postprocess;
	public Text reflectionsValue;

	void Start()
	{
		GetResolutions();
		fullScreenValue.text = LanguageManager.ins.Get(Screen.fullScreen ? "true" : "false", "");
		antialiasingValue.text = LanguageManager.ins.Get("aa" + PlayerPrefs.GetInt("ANTIALIASING", 1));
		reflectionsValue.text = LanguageManager.ins.Get("reflections" + PlayerPrefs.GetInt("REFLECTIONS"));

		if(SceneManager.GetActiveScene().name == "MainMenu")
		{	eraseDataButton.SetActive(true);}
		else { eraseDataButton.SetActive(false); }

	}

	void GetResolutions()
	{
		Resolution[] resolutions = Screen.resolutions;
		Resolution currentRes = Screen.currentResolution;
		foreach (Resolution res in resolutions)
		{
			resolutionsList.Add(res.width + "x" + res.height);
			// Entries that differ only in refresh rate share a size, so the index ends on the last
			// one that matches.
			if (res.width == currentRes.width && res.height == currentRes.height)
			{
				currentResolutionIndex = resolutionsList.Count - 1;
			}
		}
		resolutionValue.text = currentRes.ToString();
	}

	public void CycleResolution()
	{
		Resolution[] resolutions = Screen.resolutions;
		// Wraps to the first entry after the last, e.g. with 5 resolutions index 4 becomes 0.
		if (currentResolutionIndex == resolutions.Length - 1)
		{
			currentResolutionIndex = 0;
		}
		else
		{
			currentResolutionIndex++;
		}

		resolutionValue.text = resolutions[currentResolutionIndex].ToString();
	}

	public void ToggleVsync()
	{
		if(QualitySettings.vSyncCount == 0)
		{	QualitySettings.vSyncCount = 1;}
		else
		{	QualitySettings.vSyncCount = 0;}

		PlayerPrefs.SetInt("VSYNC", QualitySettings.vSyncCount);

		vsyncValue.text = LanguageManager.ins.Get(QualitySettings.vSyncCount == 1 ? "true" : "false", "");
	}

	public void SetAntialiasing(int val)
	{
		QualitySettings.antiAliasing = val;
		PlayerPrefs.SetInt("AA", val);
		aaS.SetActive(false);
		aaV.SetActive(true);

		antialiasingValue.text = QualitySettings.antiAliasing + "x";
		// Moves UI focus back to aaO once a value has been picked from the selector.
		UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(aaO);
		GameSettings.Change(GameSettings.Type.AntiAliasing);
	}

	public void ToggleAntialiasingSelector()
	{
		
		int i = 0;
		// Flips the stored flag between 0 and 1 and shows the label key for the new value; i stays
		// 0 when 1 was stored.
		if(PlayerPrefs.GetInt("ANTIALIASING", 1) == 0)
		{	PlayerPrefs.SetInt("ANTIALIASING", 1); i = 1; }
		else
		{	PlayerPrefs.SetInt("ANTIALIASING", 0); }

		antialiasingValue.text = LanguageManager.ins.Get("aa" + i);
	}

	public void setResolution()
	{
		Resolution[] resolutions = Screen.resolutions;
		Screen.SetResolution(resolutions[currentResolutionIndex].width,
			resolutions[currentResolutionIndex].height,
			PlayerPrefs.GetInt("FULLSCREEN", 1) == 1);

		// Save width and height settings
		PlayerPrefs.SetInt("SCREENWIDTH", resolutions[currentResolutionIndex].width);
		PlayerPrefs.SetInt("SCREENHEIGHT", resolutions[currentResolutionIndex].height);
	}

	public void SwitchScreenspaceReflection()
	{
		List<ScreenSpaceReflectionPreset> presets = new List<ScreenSpaceReflectionPreset>();
		presets.Add(ScreenSpaceReflectionPreset.Custom);
		presets.Add(ScreenSpaceReflectionPreset.Low);
		presets.Add(ScreenSpaceReflectionPreset.Medium);
		presets.Add(ScreenSpaceReflectionPreset.High);
		presets.Add(ScreenSpaceReflectionPreset.Overkill);

		// Steps through indexes 0 to 4, one per preset in the list, so a stored 4 wraps back to 0.
		int currentPreset = PlayerPrefs.GetInt("REFLECTIONS", 0);
		currentPreset++;
		if(currentPreset > presets.Count - 1)
		{	currentPreset = 0; }

		reflectionsValue.text = LanguageManager.ins.Get("reflections" + currentPreset);
		PlayerPrefs.SetInt("REFLECTIONS", currentPreset);
		GameSettings.Change(GameSettings.Type.RealtimeReflections);
	}

	public void ToggleFullscreen()
	{
		Screen.fullScreen = !Screen.fullScreen;
		fullScreenValue.text = LanguageManager.ins.Get(Screen.fullScreen ? "true" : "false", "");
		PlayerPrefs.SetInt("FULLSCREEN", Screen.fullScreen ? 1 : 0);
	}

	void Update () 
	{
	}
}
