/*
 * Holds three small UI input helpers. ButtonPressDetector invokes a UnityEvent when a named legacy
 * Input button goes down, and fires only once unless repeating is set. UIControllerInput reads
 * Rewired player 0's bindings to label a Text with the element bound to an action, and it chooses
 * a keyboard or joystick sprite depending on whether a joystick name is reported.
 * UIControllerTutorial clones a hidden template row for each binding of an action on the
 * controller type last used, then animates the row in and schedules its fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using Rewired;

public class ButtonPressDetector : MonoBehaviour
	{
    public UnityEngine.Events.UnityEvent OnButtonPressed;
    public string ButtonName;
    /// <summary>
    /// Once the first press sets this latch with repeating off, nothing in this class clears it, so
    /// the event fires at most once for the component's lifetime.
    /// </summary>
    private bool isPressed = false;

    public bool repeating;
    // Update is called once per frame
    void Update()
	{
		if (Input.GetButtonDown(ButtonName))
		{
			if (!isPressed)
			{
				OnButtonPressed.Invoke();
				if (!repeating)
					isPressed = true;
			}
		}
	}
}

public class UIControllerInput : MonoBehaviour
{
    public Sprite spriteForKeyboardUsers;
    public Sprite spriteForJoystickUsers;
    public string action;
    void Start()
    {
        Player player = Rewired.ReInput.players.GetPlayer(0);

        //buttonnames
        Text txt = this.GetComponent<Text>();
        if (txt != null)
        {
            // Only the first element map carrying the action is shown, so an action with two bound
            // keys displays just one of them.
            txt.text = player.controllers.maps.GetFirstElementMapWithAction(action, false).elementIdentifierName;
        }


        //sprite controller
        Image img = this.GetComponent<Image>();
        if (img != null)
        {
            img.sprite = spriteForKeyboardUsers;
            string[] joysticks = Input.GetJoystickNames();
            // Only the first reported joystick is checked, and an empty name there keeps the
            // keyboard sprite.
            if ((joysticks.Length != 0) && (joysticks[0] != ""))
            {
                img.sprite = spriteForJoystickUsers;
            }
        }
    }
}

public class UIControllerTutorial : MonoBehaviour
{
    Transform actions;
    Transform actionTemplate;

    void Start()
    {
        // Start expects child 0 of this object to be the row container, with that container's
        // child 0 as the row template.
        actions = transform.GetChild(0);
        actionTemplate = actions.GetChild(0);
        // The template is hidden so that only clones made in MakeActionUI show up.
        actionTemplate.gameObject.SetActive(false);
    }
    
    public void ShowAction(string actionName)
    {
        Player player = Rewired.ReInput.players.GetPlayer(0);
        Rewired.Controller onlyController = player.controllers.GetLastActiveController(); // the controller which last provided input

        bool keyboardMouse = true;
        // With no input received yet (null controller) or any non-joystick controller, keyboard
        // bindings are listed; mouse bindings are never listed.
        if (onlyController != null && onlyController.type == ControllerType.Joystick)
        {
            keyboardMouse = false;
        }

        if (keyboardMouse)
        {
            // One row is made per bound element, so an action mapped to two keys produces two
            // rows.
            foreach (var action in player.controllers.maps.ElementMapsWithAction(ControllerType.Keyboard, actionName, true))
            {
                MakeActionUI(actionName, action.elementIdentifierName);
            }
        }
        else
        {
            foreach (var action in player.controllers.maps.ElementMapsWithAction(ControllerType.Joystick, actionName, true))
            {
                MakeActionUI(actionName, action.elementIdentifierName);
            }
        }

    }

    void MakeActionUI(string action, string key)
    {
        GameObject instance = Instantiate(actionTemplate, actions).gameObject;

        instance.SetActive(true);
        Image background = instance.GetComponentInChildren<Image>(); //background image
        // The background bar grows from empty to full over 1 second as the row appears.
        background.fillAmount = 0;
        background.DOFillAmount(1, 1f);

        Transform icon = background.transform.GetChild(0); //icon
        Transform text = background.transform.GetChild(1); //text
        Transform gradient = background.transform.GetChild(2);//gradient
        // The row text is the localized action name, a dash and the key name, for example "Jump -
        // Space".
        text.GetComponent<Text>().text = LanguageManager.ins.Get(action) + " - " + key;

        // UIMultiAlpha starts a 1 second fade to clear 7 seconds after the row spawns, so the row
        // has gone transparent by about 8 seconds.
        background.GetComponent<UIMultiAlpha>().Queue(7);

        instance.AddComponent<e_Destroy>().time = 9;


    }

    
}
