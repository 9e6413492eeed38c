// Stand-in for UnityEngine.Component and UnityEngine.Behaviour: access to the owning GameObject and its components.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject { get { return owner; } internal set { owner = value; } }
        public Transform transform { get { return owner?.transform; } }

        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        /// <summary>
        /// An undefined tag simply compares unequal here, whereas Unity reports an error for a tag
        /// that is not defined.
        /// </summary>
        public bool CompareTag(string tag) { return owner.tag == tag; }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return owner.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (this is MonoBehaviour mb && !destroyed && owner != null && owner.activeInHierarchy) mb.EnabledChanged();
            }
        }

        public bool isActiveAndEnabled { get { return enabledValue && owner != null && owner.activeInHierarchy; } }
    }
}
