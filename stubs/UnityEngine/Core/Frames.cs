// Stand-in for Unity's player loop: runs simulated frames (Start, FixedUpdate, Update, coroutines, Invoke, LateUpdate, end of frame, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Frames
    {
        public static float Step = 1f / 60f;
        public static event Action BeforeFrame;

        enum Phase { Fixed, Frame, EndOfFrame }

        sealed class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double due;
        }

        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
        static readonly List<AsyncOperation> completions = new List<AsyncOperation>();
        static int tick;

        /// <summary>
        /// Frames advance only when a caller runs them here, whereas Unity's engine drives its
        /// player loop by itself and no Unity class offers Run or RunUntil.
        /// </summary>
        public static void Run(int count = 1)
        {
            for (int i = 0; i < count; i++) RunFrame();
        }

        public static bool RunUntil(Func<bool> done, int maxFrames = 100000)
        {
            for (int i = 0; i < maxFrames && !done(); i++) RunFrame();
            return done();
        }

        /// <summary>
        /// Has no Unity counterpart: it destroys undestroyed root objects at once, then clears the
        /// shared lists and settings so the next run starts empty.
        /// </summary>
        public static void Reset()
        {
            for (int round = 0; round < 10 && GameObject.All.Count > 0; round++)
                foreach (GameObject go in GameObject.All.ToArray())
                    if (!go.destroyed && go.transform.parent == null) Object.DestroyNow(go);
            GameObject.All.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            completions.Clear();
            Step = 1f / 60f;
            Time.Reset();
            SceneManager.Reset();
            Application.QuitRequested = false;
            AssetBundle.UnloadAllAssetBundles(true);
            Input.ResetInputAxes();
            Resources.Content.Clear();
        }

        static void RunFrame()
        {
            BeforeFrame?.Invoke();
            // Time is advanced by the fixed Step each frame, not by measured elapsed time as in
            // Unity.
            Time.Advance(Step);
            SceneManager.ProcessPendingLoads();

            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed || mb.startCalled || !mb.awakeCalled || !mb.isActiveAndEnabled) continue;
                mb.startCalled = true;
                if (mb.Send(mb.messages.Start) is IEnumerator routine && mb.isActiveAndEnabled) mb.StartCoroutine(routine);
            }

            // Exactly one FixedUpdate pass runs per frame, unlike Unity, which runs zero or
            // several fixed steps per frame depending on fixedDeltaTime and elapsed time.
            Time.inFixedStep = true;
            Send(m => m.FixedUpdate);
            Resume(Phase.Fixed);
            Time.inFixedStep = false;

            Send(m => m.Update);
            Resume(Phase.Frame);
            RunInvokes();
            RaiseCompletions();
            Send(m => m.LateUpdate);
            Resume(Phase.EndOfFrame);

            ProcessDestroy();
            behaviours.RemoveAll(mb => mb.destroyed);
            coroutines.RemoveAll(c => c.done);
        }

        static void Send(Func<Messages, MethodInfo> message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.destroyed || !mb.startCalled || !mb.isActiveAndEnabled) continue;
                mb.Send(message(mb.messages));
            }
        }

        internal static void Register(MonoBehaviour mb) { behaviours.Add(mb); }

        internal static void SendToAll(Func<Messages, MethodInfo> message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.isActiveAndEnabled) mb.Send(message(mb.messages));
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            Coroutine c = new Coroutine(owner, routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutine(Coroutine c) { c.done = true; }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == owner && (routine == null || c.routine == routine)) c.done = true;
        }

        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, c.owner);
                    c.done = true;
                    return;
                }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count > 0) continue;
                    c.done = true;
                    foreach (Coroutine waiter in coroutines.ToArray())
                        if (waiter.waitingFor == c && !waiter.done) Advance(waiter);
                    return;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.waitingFor = current;
                c.yieldFrame = Time.frameCount;
                c.yieldTick = tick;
                if (current is WaitForSeconds w) c.resumeTime = Time.now + w.seconds;
                return;
            }
        }

        static void Resume(Phase phase)
        {
            tick++;
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.yieldTick < tick && Ready(c, phase)) Advance(c);
        }

        static bool Ready(Coroutine c, Phase phase)
        {
            object w = c.waitingFor;
            if (w is WaitForFixedUpdate) return phase == Phase.Fixed;
            if (w is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
            if (phase != Phase.Frame) return false;
            if (w is Coroutine other) return other.done;
            if (w is AsyncOperation op) return op.isDone;
            if (w is WaitForSeconds) return Time.frameCount > c.yieldFrame && Time.now >= c.resumeTime;
            return Time.frameCount > c.yieldFrame;
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time)
        {
            invokes.Add(new Invocation { target = target, method = method, due = Time.now + time });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return invokes.Exists(i => i.target == (object)target && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.due > Time.now || !invokes.Contains(i)) continue;
                invokes.Remove(i);
                if (i.target.destroyed) continue;
                MethodInfo m = Messages.Find(i.target.GetType(), i.method);
                if (m == null) Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
                else i.target.Send(m);
            }
        }

        internal static void AddCompletion(AsyncOperation op)
        {
            if (!completions.Contains(op)) completions.Add(op);
        }

        static void RaiseCompletions()
        {
            foreach (AsyncOperation op in completions.ToArray())
            {
                if (!op.isDone) continue;
                completions.Remove(op);
                try
                {
                    op.RaiseCompleted();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.now + t));
        }

        static void ProcessDestroy()
        {
            for (int i = 0; i < pendingDestroy.Count; i++)
            {
                KeyValuePair<Object, double> p = pendingDestroy[i];
                if (p.Value > Time.now) continue;
                pendingDestroy.RemoveAt(i--);
                try
                {
                    Object.DestroyNow(p.Key);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
