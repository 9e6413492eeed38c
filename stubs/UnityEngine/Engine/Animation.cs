// Stand-in for UnityEngine.Animation (legacy), AnimationClip, AnimationCurve and Keyframe: clips and curves as data; playback is inert.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) => this.keys = keys;

        public int length => keys.Length;

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            // Equal start and end times still give two keys here; Unity returns a curve with a
            // single key.
            float tangent = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }
    }

    public class AnimationClip : Object
    {
        readonly List<(string path, System.Type type, string property, AnimationCurve curve)> curves = new List<(string, System.Type, string, AnimationCurve)>();

        public bool legacy;

        public float length => curves.Count == 0 ? 0f : curves.Max(c => c.curve.keys.Length == 0 ? 0f : c.curve.keys.Max(k => k.time));

        public void SetCurve(string relativePath, System.Type type, string propertyName, AnimationCurve curve)
        {
            curves.RemoveAll(c => c.path == relativePath && c.type == type && c.property == propertyName);
            if (curve != null) curves.Add((relativePath, type, propertyName, curve));
        }
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();

        public AnimationClip clip;

        public void AddClip(AnimationClip clip, string newName) => clips[newName] = clip;
    }
}
