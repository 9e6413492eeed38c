// Stand-in for UnityEngine.UI.GraphicRaycaster: hits the Graphics of a canvas whose screen rect holds the pointer, topmost first.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        public override Camera eventCamera { get { return CanvasCamera(GetComponent<Canvas>()); } }

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            RaycastGraphics(GetComponentsInChildren<Graphic>(), eventData.position, resultAppendList);
        }

        internal static Camera CanvasCamera(Canvas canvas)
        {
            return canvas == null || canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera;
        }

        internal static void RaycastGraphics(IEnumerable<Graphic> graphics, Vector2 position, List<RaycastResult> results)
        {
            var hits = new List<(RaycastResult result, bool overlay, int sorting, List<int> order)>();
            foreach (var g in graphics)
            {
                if (!g.isActiveAndEnabled || !g.raycastTarget || g.rectTransform == null) continue;
                var canvas = RootCanvas(g.transform);
                var cam = CanvasCamera(canvas);
                if (!RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, position, cam) || !g.Raycast(position, cam)) continue;
                var result = new RaycastResult
                {
                    gameObject = g.gameObject,
                    module = canvas == null ? null : canvas.GetComponent<GraphicRaycaster>(),
                    distance = cam == null ? 0 : cam.WorldToScreenPoint(g.transform.position).z,
                    worldPosition = g.transform.position,
                    screenPosition = position
                };
                hits.Add((result, cam == null, canvas == null ? 0 : canvas.sortingOrder, HierarchyOrder(g.transform)));
            }
            hits.Sort((a, b) =>
            {
                if (a.overlay != b.overlay) return a.overlay ? -1 : 1;
                if (a.sorting != b.sorting) return b.sorting.CompareTo(a.sorting);
                if (a.result.distance != b.result.distance) return a.result.distance.CompareTo(b.result.distance);
                return CompareOrder(b.order, a.order);
            });
            foreach (var hit in hits) results.Add(hit.result);
        }

        static Canvas RootCanvas(Transform t)
        {
            Canvas root = null;
            for (; t != null; t = t.parent)
            {
                var c = t.GetComponent<Canvas>();
                if (c != null) root = c;
            }
            return root;
        }

        static List<int> HierarchyOrder(Transform t)
        {
            var order = new List<int>();
            for (; t != null; t = t.parent) order.Insert(0, t.GetSiblingIndex());
            return order;
        }

        static int CompareOrder(List<int> a, List<int> b)
        {
            for (int i = 0; i < a.Count && i < b.Count; i++)
                if (a[i] != b[i]) return a[i].CompareTo(b[i]);
            return a.Count.CompareTo(b.Count);
        }
    }
}
