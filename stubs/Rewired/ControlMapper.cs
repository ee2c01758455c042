// Stand-in for Rewired's ControlMapper (the in-game control remapping screen) and its LanguageData.
using UnityEngine;
using UnityEngine.Events;

namespace Rewired.UI.ControlMapper
{
    public class LanguageData : ScriptableObject
    {
    }

    public class ControlMapper : MonoBehaviour
    {
        public LanguageData language;
        public UnityEvent onScreenClosed = new UnityEvent();

        public bool isOpen { get; private set; }

        /// <summary>
        /// Only activates the object; unlike Rewired, no remapping UI is built.
        /// </summary>
        public void Open()
        {
            isOpen = true;
            gameObject.SetActive(true);
        }

        public void Close()
        {
            isOpen = false;
            gameObject.SetActive(false);
            onScreenClosed.Invoke();
        }
    }
}
