// Stand-in for UnityEngine.EventSystems event data: BaseEventData, PointerEventData, RaycastResult.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        protected readonly EventSystem m_EventSystem;
        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
    }

    public class PointerEventData : BaseEventData
    {
        /// <summary>
        /// Only Left exists in this stub; Unity also defines Right and Middle.
        /// </summary>
        public enum InputButton { Left = 0 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public InputButton button { get; set; }
        public RaycastResult pointerPressRaycast { get; set; }
        public Camera pressEventCamera { get { return pointerPressRaycast.module == null ? null : pointerPressRaycast.module.eventCamera; } }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public BaseRaycaster module;
        public float distance;
        public Vector3 worldPosition;
        public Vector2 screenPosition;
    }
}
