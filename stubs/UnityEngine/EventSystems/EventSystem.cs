// Stand-in for UnityEngine.EventSystems.EventSystem: current system, selection and UI ray casts.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> s_Systems = new List<EventSystem>();
        GameObject m_CurrentSelected;

        public static EventSystem current
        {
            get
            {
                s_Systems.RemoveAll(s => s == null);
                return s_Systems.Count > 0 ? s_Systems[s_Systems.Count - 1] : null;
            }
        }

        public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }

        protected override void OnEnable() { s_Systems.Remove(this); s_Systems.Add(this); }
        protected override void OnDisable() { s_Systems.Remove(this); }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == m_CurrentSelected) return;
            var data = new BaseEventData(this);
            var old = m_CurrentSelected;
            m_CurrentSelected = selected;
            ExecuteEvents.Execute(old, data, ExecuteEvents.deselectHandler);
            ExecuteEvents.Execute(selected, data, ExecuteEvents.selectHandler);
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            GraphicRaycaster.RaycastGraphics(FindObjectsOfType<Graphic>(), eventData.position, raycastResults);
            var physics = new List<RaycastResult>();
            foreach (var raycaster in FindObjectsOfType<PhysicsRaycaster>())
                if (raycaster.isActiveAndEnabled) raycaster.Raycast(eventData, physics);
            physics.Sort((a, b) => a.distance.CompareTo(b.distance));
            raycastResults.AddRange(physics);
        }

        /// <summary>
        /// This stub casts a new ray at the mouse position; Unity answers from the pointer data its
        /// input module last recorded.
        /// </summary>
        public bool IsPointerOverGameObject()
        {
            var results = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = Input.mousePosition }, results);
            return results.Count > 0;
        }
    }
}
