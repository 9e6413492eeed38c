// Stand-in for UnityEngine.RectTransformUtility and ICanvasRaycastFilter: screen/rect maths (no camera = overlay, world units are pixels).
namespace UnityEngine
{
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            var corners = new Vector3[4];
            rect.GetWorldCorners(corners);
            bool positive = false, negative = false;
            for (int i = 0; i < 4; i++)
            {
                Vector2 a = WorldToScreenPoint(cam, corners[i]), b = WorldToScreenPoint(cam, corners[(i + 1) % 4]);
                float cross = (b.x - a.x) * (screenPoint.y - a.y) - (b.y - a.y) * (screenPoint.x - a.x);
                if (cross > 0) positive = true;
                if (cross < 0) negative = true;
            }
            return !(positive && negative);
        }

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector3.zero;
            Ray ray = cam == null ? new Ray(new Vector3(screenPoint.x, screenPoint.y, -100f), Vector3.forward) : cam.ScreenPointToRay(screenPoint);
            Vector3 normal = rect.rotation * Vector3.back;
            float denom = Vector3.Dot(ray.direction, normal);
            if (Mathf.Abs(denom) < 1e-6f) return false;
            float distance = Vector3.Dot(rect.position - ray.origin, normal) / denom;
            if (distance < 0) return false;
            worldPoint = ray.origin + ray.direction * distance;
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out Vector3 worldPoint)) return false;
            localPoint = rect.InverseTransformPoint(worldPoint);
            return true;
        }
    }
}
