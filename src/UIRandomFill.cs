/*
 * Starts an Image fill at a random amount, then jitters it every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRandomFill : MonoBehaviour 
{
	Image im;

	void Start () 
	{
		im = GetComponent<Image>();
		im.fillAmount = Random.Range(0.0f, 1.0f);
	}
	
	void Update () 
	{
		im.fillAmount += Random.Range(-0.05f, 0.05f);
	}
}
