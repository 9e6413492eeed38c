// Stand-in for UnityEngine.UI.Graphic and MaskableGraphic: colour, raycast target, ray cast test (drawing is inert).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual bool raycastTarget { get; set; } = true;
        public virtual Material material { get; set; }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            for (var t = transform; t != null; t = t.parent)
            {
                foreach (var c in t.GetComponents<Component>())
                {
                    if (c is CanvasGroup group && !group.blocksRaycasts) return false;
                    if (c is ICanvasRaycastFilter filter && (!(c is Behaviour b) || b.isActiveAndEnabled) && !filter.IsRaycastLocationValid(sp, eventCamera)) return false;
                }
            }
            return true;
        }
    }

    public abstract class MaskableGraphic : Graphic { }
}
