// Stand-in for UnityEngine.Material and UnityEngine.Shader: named shader properties kept as data, nothing is drawn.
using System.Collections.Generic;
using System.Collections.Immutable;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            // Any name yields a shader, created on first request, whereas Unity's Shader.Find
            // returns null for a shader it cannot find.
            if (!shaders.TryGetValue(name, out var shader) || shader == null)
                shaders[name] = shader = new Shader { name = name };
            return shader;
        }
    }

    public class Material : Object
    {
        ImmutableDictionary<string, object> properties = ImmutableDictionary<string, object>.Empty;

        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
            properties = properties.SetItem("_Color", Color.white);
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            properties = source.properties;
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

        T Get<T>(string name) => properties.TryGetValue(name, out var v) && v is T t ? t : default;

        public Color GetColor(string name) => Get<Color>(name);
        public void SetColor(string name, Color value) => properties = properties.SetItem(name, value);
        public void SetFloat(string name, float value) => properties = properties.SetItem(name, value);
        public Texture GetTexture(string name) => Get<Texture>(name);
        public void SetTexture(string name, Texture value) => properties = properties.SetItem(name, value);
    }
}
