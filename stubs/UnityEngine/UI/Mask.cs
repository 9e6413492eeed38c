// Stand-in for UnityEngine.UI.Mask: no clipping is drawn; pointer hits outside the mask rect are filtered out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Mask : UIBehaviour, ICanvasRaycastFilter
    {
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            return !isActiveAndEnabled || RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
        }
    }
}
