// Stand-in for UnityEngine.Rect: 2D rectangle given by position and size.
using System;
using System.Globalization;
using Newtonsoft.Json;

namespace UnityEngine
{
    public struct Rect : IEquatable<Rect>
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y) { }

        [JsonIgnore] public Vector2 position { get => new Vector2(x, y); set { x = value.x; y = value.y; } }
        [JsonIgnore] public Vector2 size { get => new Vector2(width, height); set { width = value.x; height = value.y; } }
        [JsonIgnore] public Vector2 center { get => new Vector2(x + width / 2f, y + height / 2f); set { x = value.x - width / 2f; y = value.y - height / 2f; } }
        [JsonIgnore] public Vector2 min { get => new Vector2(xMin, yMin); set { xMin = value.x; yMin = value.y; } }
        [JsonIgnore] public Vector2 max { get => new Vector2(xMax, yMax); set { xMax = value.x; yMax = value.y; } }
        [JsonIgnore] public float xMin { get => x; set { float xm = xMax; x = value; width = xm - x; } }
        [JsonIgnore] public float yMin { get => y; set { float ym = yMax; y = value; height = ym - y; } }
        [JsonIgnore] public float xMax { get => x + width; set => width = value - x; }
        [JsonIgnore] public float yMax { get => y + height; set => height = value - y; }

        public bool Contains(Vector2 point) => point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        public bool Contains(Vector3 point) => Contains((Vector2)point);

        public static bool operator ==(Rect lhs, Rect rhs) => lhs.Equals(rhs);
        public static bool operator !=(Rect lhs, Rect rhs) => !lhs.Equals(rhs);

        public bool Equals(Rect other) => x == other.x && y == other.y && width == other.width && height == other.height;
        public override bool Equals(object other) => other is Rect r && Equals(r);
        public override int GetHashCode() => x.GetHashCode() ^ (width.GetHashCode() << 2) ^ (y.GetHashCode() >> 2) ^ (height.GetHashCode() >> 1);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
    }
}
