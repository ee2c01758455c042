using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIFocusMe : MonoBehaviour
{

    void OnEnable()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Reselects the Button whenever nothing holds the selection.
        if (EventSystem.current.currentSelectedGameObject == null)
        {
            GetComponent<Button>().Select();
        }
    }
}
