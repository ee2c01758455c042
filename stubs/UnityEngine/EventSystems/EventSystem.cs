// Stand-in for Unity's EventSystems: the current EventSystem and the UI object it has selected.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable() { }
        protected virtual void OnDisable() { }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();

        GameObject selected;

        public static EventSystem current
        {
            get
            {
                systems.RemoveAll(s => s == null);
                return systems.Count > 0 ? systems[systems.Count - 1] : null;
            }
        }

        public GameObject currentSelectedGameObject => selected != null ? selected : null;

        /// <summary>
        /// Only stores the object; Unity also sends deselect and select events to the old and new
        /// one.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) => this.selected = selected;

        protected override void OnEnable() => systems.Add(this);
        protected override void OnDisable() => systems.Remove(this);

        internal static void Reset() => systems.Clear();
    }
}
