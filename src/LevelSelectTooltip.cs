/*
 * Shows a localized level hint for whichever UI object the EventSystem has selected. Each frame it
 * compares the selected object's name with the last one seen, and only on a change does it ask the
 * LanguageManagerLocalizedText component for a hint key chosen by that name.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LevelSelectTooltip : MonoBehaviour
{
    /// <summary>
    /// Starts empty, so the first selection always triggers a lookup.
    /// </summary>
    public string oldSelect = "";
    Text text = null;
    LanguageManagerLocalizedText lm = null;
    void Start()
    {
        text = GetComponent<Text>();
        lm = GetComponent<LanguageManagerLocalizedText>();
    }

    // Update is called once per frame
    void Update()
    {
        // When nothing is selected, oldSelect is kept, so selecting the same object again does not
        // reload its hint.
        if (EventSystem.current.currentSelectedGameObject != null)
        {
            string selected = EventSystem.current.currentSelectedGameObject.name;
            if (selected != oldSelect)
            {
                // Names must match GameObject names exactly; any other name still updates
                // oldSelect but leaves the current hint in place.
                switch (selected)
                {
                    case "HW1":
                        {
                            lm.GetText("hint_HW1");
                            break;
                        }
                    case "HW2":
                        {
                            lm.GetText("hint_HW2");
                            break;
                        }
                    case "HW3":
                        {
                            lm.GetText("hint_HW3");
                            break;
                        }
                    case "HW4":
                        {
                            lm.GetText("hint_HW4");
                            break;
                        }
                    // The object named SPEEDRUN uses the hardcore hint key.
                    case "SPEEDRUN":
                        {
                            lm.GetText("hint_hardcore");
                            break;
                        }
                    case "Introduction":
                        {
                            lm.GetText("hint_tutorial");

                            break;
                        }
                }
            }


            oldSelect = selected;
        }
    }

}
