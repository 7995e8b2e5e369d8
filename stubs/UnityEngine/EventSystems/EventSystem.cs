// Stand-in for UnityEngine.EventSystems.EventSystem (Unity UI): the current event system; no pointer raycasts are made.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        // Stand-in only: what IsPointerOverGameObject answers; the start and the tests set it.
        public static bool PointerOverUI;

        private static readonly List<EventSystem> systems = new List<EventSystem>();

        // The event system made active most recently; one is created when there is none.
        public static EventSystem current
        {
            get
            {
                systems.RemoveAll(s => s == null);
                if (systems.Count == 0)
                {
                    EventSystem created = new GameObject("EventSystem").AddComponent<EventSystem>();
                    if (!systems.Contains(created)) systems.Add(created);
                }
                return systems[systems.Count - 1];
            }
            set
            {
                systems.Remove(value);
                if (value != null) systems.Add(value);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            systems.Remove(this);
            systems.Add(this);
        }

        protected override void OnDisable()
        {
            systems.Remove(this);
            base.OnDisable();
        }

        public bool IsPointerOverGameObject() { return PointerOverUI; }

        // Nothing is drawn, so no UI is ever hit.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
        }
    }
}
