// Stand-in for UnityEngine.EventSystems.BaseRaycaster and PhysicsRaycaster.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract Camera eventCamera { get; }
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
    }

    [RequireComponent(typeof(Camera))]
    public class PhysicsRaycaster : BaseRaycaster
    {
        public override Camera eventCamera { get { return GetComponent<Camera>(); } }

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var cam = eventCamera;
            if (cam == null) return;
            // Uses the default layers only; Unity masks by the camera's culling mask and the event
            // mask.
            foreach (var hit in Physics.RaycastAll(cam.ScreenPointToRay(eventData.position), cam.farClipPlane))
                resultAppendList.Add(new RaycastResult { gameObject = hit.collider.gameObject, module = this, distance = hit.distance, worldPosition = hit.point, screenPosition = eventData.position });
        }
    }
}
