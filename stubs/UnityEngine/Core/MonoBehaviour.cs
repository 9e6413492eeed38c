// Stand-in for UnityEngine.MonoBehaviour: script messages found by reflection, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awakeCalled, enableCalled, startCalled;
        Messages messagesValue;

        internal Messages messages { get { return messagesValue ??= Messages.For(GetType()); } }

        internal void Activate()
        {
            if (!awakeCalled)
            {
                awakeCalled = true;
                Send(messages.Awake);
                if (destroyed || !owner.activeInHierarchy) return;
            }
            if (enabledValue && !enableCalled)
            {
                enableCalled = true;
                Send(messages.OnEnable);
            }
        }

        internal void Deactivate(bool destroying = false)
        {
            if (enableCalled)
            {
                enableCalled = false;
                Send(messages.OnDisable);
            }
            Frames.StopCoroutines(this, null);
            if (destroying)
            {
                Frames.CancelInvoke(this, null);
                if (awakeCalled) Send(messages.OnDestroy);
                awakeCalled = false;
            }
        }

        internal void EnabledChanged()
        {
            if (enabledValue && awakeCalled && !enableCalled)
            {
                enableCalled = true;
                Send(messages.OnEnable);
            }
            else if (!enabledValue && enableCalled)
            {
                enableCalled = false;
                Send(messages.OnDisable);
            }
        }

        internal object Send(MethodInfo method)
        {
            if (method == null) return null;
            try
            {
                return method.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException, this);
                return null;
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (owner == null || !owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (owner == null ? "" : owner.name) + "' is inactive!");
                return null;
            }
            return Frames.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) Frames.StopCoroutine(routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Frames.StopCoroutines(this, routine);
        }

        public void StopAllCoroutines()
        {
            Frames.StopCoroutines(this, null);
        }

        public void Invoke(string methodName, float time)
        {
            Frames.AddInvoke(this, methodName, time);
        }

        public void CancelInvoke() { Frames.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Frames.CancelInvoke(this, methodName); }
        public bool IsInvoking() { return Frames.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return Frames.IsInvoking(this, methodName); }
    }

    internal sealed class Messages
    {
        static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();
        public MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit;

        public static Messages For(Type type)
        {
            if (cache.TryGetValue(type, out Messages m)) return m;
            m = new Messages
            {
                Awake = Find(type, "Awake"),
                OnEnable = Find(type, "OnEnable"),
                Start = Find(type, "Start"),
                FixedUpdate = Find(type, "FixedUpdate"),
                Update = Find(type, "Update"),
                LateUpdate = Find(type, "LateUpdate"),
                OnDisable = Find(type, "OnDisable"),
                OnDestroy = Find(type, "OnDestroy"),
                OnApplicationQuit = Find(type, "OnApplicationQuit"),
            };
            cache[type] = m;
            return m;
        }

        internal static MethodInfo Find(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null) return method;
            }
            return null;
        }
    }
}
