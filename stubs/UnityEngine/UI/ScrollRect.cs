// Stand-in for UnityEngine.UI.ScrollRect: content/viewport references and normalized scroll position computed from their rects (no inertia or dragging).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        RectTransform viewRect { get { return viewport != null ? viewport : transform as RectTransform; } }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set { SetNormalizedPosition(value.x, 0); SetNormalizedPosition(value.y, 1); }
        }

        public float horizontalNormalizedPosition { get { return GetNormalizedPosition(0); } set { SetNormalizedPosition(value, 0); } }
        public float verticalNormalizedPosition { get { return GetNormalizedPosition(1); } set { SetNormalizedPosition(value, 1); } }

        float GetNormalizedPosition(int axis)
        {
            if (content == null) return 0f;
            ContentBounds(axis, out float viewMin, out float viewSize, out float contentMin, out float contentSize);
            if (contentSize <= viewSize) return viewMin > contentMin ? 1f : 0f;
            return (viewMin - contentMin) / (contentSize - viewSize);
        }

        void SetNormalizedPosition(float value, int axis)
        {
            if (content == null) return;
            ContentBounds(axis, out float viewMin, out float viewSize, out float contentMin, out float contentSize);
            float offset = viewMin - value * (contentSize - viewSize) - contentMin;
            if (Mathf.Abs(offset) < 0.001f) return;
            var shift = axis == 0 ? new Vector3(offset, 0f, 0f) : new Vector3(0f, offset, 0f);
            content.position += viewRect.TransformVector(shift);
            onValueChanged.Invoke(normalizedPosition);
        }

        void ContentBounds(int axis, out float viewMin, out float viewSize, out float contentMin, out float contentSize)
        {
            var view = viewRect;
            var r = view.rect;
            viewMin = axis == 0 ? r.xMin : r.yMin;
            viewSize = axis == 0 ? r.width : r.height;
            var corners = new Vector3[4];
            content.GetWorldCorners(corners);
            Vector2 a = view.InverseTransformPoint(corners[0]), b = view.InverseTransformPoint(corners[2]);
            contentMin = Mathf.Min(a[axis], b[axis]);
            contentSize = Mathf.Abs(b[axis] - a[axis]);
        }
    }
}
