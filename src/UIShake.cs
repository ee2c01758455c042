/*
 * Each frame places the element a random -15 to 14 units sideways from its start.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShake : MonoBehaviour 
{
	RectTransform rect;
	Vector3 rectinit;
	void Start () 
	{
		rect = GetComponent<RectTransform>();
		rectinit = rect.anchoredPosition;
	}
	
	void Update () 
	{
		rect.anchoredPosition = new Vector3(Random.Range(-15, 15),0,0) + rectinit;
	}
}
