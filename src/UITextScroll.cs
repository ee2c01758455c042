/*
 * Scrolls an element left at 50 units per second from a start point shifted 50 units to the right.
 * ResetPosition jumps back to that start point.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITextScroll : MonoBehaviour 
{
	public RectTransform rect;

	public Vector3 initpos;

	// Use this for initialization
	void Start () 
	{
		rect = GetComponent<RectTransform>();
		rect.position = new Vector3(rect.position.x + 50, rect.position.y, rect.position.z);
		initpos = rect.position;
	}

	public void ResetPosition()
	{
		rect.position = initpos;
	}
	
	// Update is called once per frame
	void Update () 
	{
		rect.position = new Vector3(rect.position.x - Time.deltaTime * 50, rect.position.y, rect.position.z);
	}
}
