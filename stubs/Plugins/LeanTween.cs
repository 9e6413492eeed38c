// Stand-in for LeanTween (DentedPixel): position and rotation tweens advanced each frame by a hidden runner, with easing.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only linear, in-out quad and in-out cubic easing exist here, and a tween has no delay,
/// completion callback or cancel, all of which LeanTween's descriptor has.
/// </summary>
public class LTDescr
{
    internal Transform trans;
    internal bool local;
    internal bool rotation;
    internal Vector3 from;
    internal Vector3 to;
    internal float time;
    internal float passed;
    internal Func<float, float> ease = t => t;

    public LTDescr setEaseInOutQuad()
    {
        ease = t => t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
        return this;
    }

    public LTDescr setEaseInOutCubic()
    {
        ease = t => t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
        return this;
    }

    internal bool Advance(float deltaTime)
    {
        if (trans == null) return true;
        passed += deltaTime;
        float ratio = time > 0f && passed < time ? ease(passed / time) : 1f;
        Vector3 value = ratio >= 1f ? to : from + (to - from) * ratio;
        if (rotation && local) trans.localEulerAngles = value;
        else if (rotation) trans.eulerAngles = value;
        else trans.position = value;
        return ratio >= 1f;
    }
}

public static class LeanTween
{
    internal class Runner : MonoBehaviour
    {
        public readonly List<LTDescr> tweens = new List<LTDescr>();

        private void Update()
        {
            foreach (LTDescr tween in tweens.ToArray())
                if (tween.Advance(Time.deltaTime)) tweens.Remove(tween);
        }
    }

    private static Runner _runner;

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        return Add(gameObject.transform, false, false, gameObject.transform.position, to, time);
    }

    public static LTDescr rotate(GameObject gameObject, Vector3 to, float time)
    {
        return Add(gameObject.transform, true, false, gameObject.transform.eulerAngles, to, time);
    }

    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
    {
        return Add(gameObject.transform, true, true, gameObject.transform.localEulerAngles, to, time);
    }

    private static LTDescr Add(Transform trans, bool rotation, bool local, Vector3 from, Vector3 to, float time)
    {
        if (rotation) to = new Vector3(ClosestRot(from.x, to.x), ClosestRot(from.y, to.y), ClosestRot(from.z, to.z));
        LTDescr tween = new LTDescr { trans = trans, rotation = rotation, local = local, from = from, to = to, time = time };
        if (_runner == null)
        {
            GameObject host = new GameObject("~LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(host);
            _runner = host.AddComponent<Runner>();
        }
        _runner.tweens.Add(tween);
        return tween;
    }

    private static float ClosestRot(float from, float to)
    {
        float delta = (to - from) % 360f;
        if (delta > 180f) delta -= 360f;
        else if (delta < -180f) delta += 360f;
        return from + delta;
    }
}
