/*
 * While this object is the selected UI element, nudges a linked Slider by the raw horizontal axis
 * each frame. CheckSlider only logs the pointer's offset from the element and that offset's ratio
 * to the element's width.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UISlider : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	public Slider sliderAffected;

	


	public void CheckSlider()
	{
		float x = GetComponent<RectTransform>().position.x;
		float w = GetComponent<RectTransform>().rect.width;
		Debug.Log("Width " +w);
		Debug.Log("x " + x);
		Debug.Log("mousex"+ Input.mousePosition.x);
		// E.g. mouse x 300, element x 200 and width 400 give 100 and 0.25.
		float numerator = Input.mousePosition.x - x;

		Debug.Log(numerator + ", value would sorta be " + (numerator/w));
	}

    // Update is called once per frame
    void Update () 
	{
		if(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject == this.gameObject)
        {
	        sliderAffected.value += Input.GetAxisRaw("Horizontal");
        }

	}
}
