/*
 * Resets all saved times, then loads the intro screen scene.
 */
using UnityEngine;

public class DataEraser : MonoBehaviour
{
	public void EraseAll()
	{
		TimesManager.ins.ResetTimes();
		GetComponent<Menu>().GotoScene("IntroScreen");
	}
}
