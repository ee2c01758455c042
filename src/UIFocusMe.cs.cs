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
        // Only reselects the Button when it already holds the selection.
        if (EventSystem.current.currentSelectedGameObject == gameObject)
        {
            GetComponent<Button>().Select();
        }
    }
}
