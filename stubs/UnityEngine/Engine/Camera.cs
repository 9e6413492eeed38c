// Stand-in for UnityEngine.Camera: projection maths for a camera of Screen (or target texture) size; rendering is inert.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public RenderTexture targetTexture;
        Rect? customPixelRect;

        public static Camera main => Object.FindObjectsOfType<Camera>()
            .FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));

        public Rect pixelRect
        {
            get
            {
                if (customPixelRect.HasValue) return customPixelRect.Value;
                if (targetTexture != null) return new Rect(0, 0, targetTexture.width, targetTexture.height);
                return new Rect(0, 0, Screen.width, Screen.height);
            }
            set => customPixelRect = value;
        }

        /// <summary>
        /// Read-only in this stub and always derived from pixelRect, whereas Unity's aspect can
        /// also be set.
        /// </summary>
        public float aspect => pixelRect.width / pixelRect.height;

        /// <summary>
        /// Draws nothing in this stub, while Unity renders the camera's view into its target.
        /// </summary>
        public void Render() { }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfH = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * position.z;
            float halfW = halfH * aspect;
            var local = new Vector3((position.x * 2f - 1f) * halfW, (position.y * 2f - 1f) * halfH, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfH = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * local.z;
            float halfW = halfH * aspect;
            return new Vector3(local.x / halfW * 0.5f + 0.5f, local.y / halfH * 0.5f + 0.5f, local.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));

        public Vector3 WorldToScreenPoint(Vector3 position) => ViewportToScreenPoint(WorldToViewportPoint(position));

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 direction = orthographic ? transform.forward : origin - transform.position;
            return new Ray(origin, direction.normalized);
        }

        public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));
    }
}
