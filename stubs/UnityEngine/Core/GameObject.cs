// Stand-in for UnityEngine.GameObject: components, active state, tags, scene membership and the Find statics.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal int sceneHandle;

        /// <summary>
        /// Any string is accepted here, and CompareTag and the tag searches below only compare
        /// strings; Unity rejects a tag that is not defined in its tag list, both when it is set
        /// and when it is searched for.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// There is no range check in this stub; Unity accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(typeof(Transform), name) { }

        public GameObject(string name, params Type[] components) : this(Array.Exists(components, t => t == typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform), name)
        {
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        internal GameObject(Type transformType, string name)
        {
            this.name = name;
            sceneHandle = SceneManager.ActiveHandle;
            Transform t = (Transform)Activator.CreateInstance(transformType);
            t.gameObject = this;
            components.Add(t);
            All.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (!t.gameObject.activeSelfValue) return false;
                return !destroyed;
            }
        }

        public Scene scene { get { return new Scene(transform.root.gameObject.sceneHandle); } }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value || destroyed) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            bool now = activeInHierarchy;
            if (!was && now) Activate();
            else if (was && !now) Deactivate();
        }

        internal void Activate()
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && activeInHierarchy) mb.Activate();
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeSelfValue && activeInHierarchy) child.gameObject.Activate();
        }

        internal void Deactivate()
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb) mb.Deactivate();
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeSelfValue) child.gameObject.Deactivate();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(transform is RectTransform)) ReplaceTransform();
                return transform;
            }
            // The DisallowMultipleComponent attribute is not checked here, so a second copy of
            // such a component gets added where Unity refuses it.
            foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type needed in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (needed != null && GetComponent(needed) == null) AddComponent(needed);
            Component c = CreateComponent(componentType);
            if (c is MonoBehaviour mb && activeInHierarchy) mb.Activate();
            return c;
        }

        internal Component CreateComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Frames.Register(mb);
            return c;
        }

        void ReplaceTransform()
        {
            Transform old = transform;
            RectTransform rt = new RectTransform();
            rt.gameObject = this;
            rt.CopyLocalFrom(old);
            rt.parentTransform = old.parentTransform;
            if (rt.parentTransform != null) rt.parentTransform.children[rt.parentTransform.children.IndexOf(old)] = rt;
            rt.children.AddRange(old.children);
            foreach (Transform child in rt.children) child.parentTransform = rt;
            components[0] = rt;
            old.MarkDestroyed();
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour mb) mb.Deactivate(true);
            components.Remove(c);
            c.MarkDestroyed();
        }

        internal void DestroyHierarchy()
        {
            if (destroyed) return;
            if (activeInHierarchy) Deactivate();
            List<GameObject> tree = new List<GameObject>();
            CollectTree(tree);
            foreach (GameObject go in tree)
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb) mb.Deactivate(true);
            transform.parentTransform?.children.Remove(transform);
            transform.parentTransform = null;
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.components) c.MarkDestroyed();
                All.Remove(go);
                go.MarkDestroyed();
            }
        }

        void CollectTree(List<GameObject> tree)
        {
            tree.Add(this);
            foreach (Transform child in transform.children) child.gameObject.CollectTree(tree);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in components)
                if (c is T t) list.Add(t);
            foreach (Transform child in transform.children)
                child.gameObject.CollectInChildren(list, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            T[] found = GetComponentsInParent<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                foreach (Component c in t.gameObject.components)
                    if (c is T found) list.Add(found);
            }
            return list.ToArray();
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            bool rooted = name.StartsWith("/");
            foreach (GameObject go in All.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go.transform;
                int i = parts.Length - 2;
                for (; i >= (rooted ? 1 : 0); i--)
                {
                    t = t.parent;
                    if (t == null || t.name != parts[i]) break;
                }
                if (i < (rooted ? 1 : 0) && (!rooted || t.parent == null)) return go;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] found = FindGameObjectsWithTag(tag);
            return found.Length > 0 ? found[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return All.FindAll(go => !go.destroyed && go.activeInHierarchy && go.tag == tag).ToArray();
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            Mesh mesh = new Mesh();
            mesh.name = type.ToString();
            // Only Quad and Plane get vertices here, and the Plane gets just its four corners; the
            // Sphere, Capsule, Cylinder and Cube meshes stay empty, unlike Unity's full primitive
            // meshes.
            if (type == PrimitiveType.Quad)
            {
                mesh.vertices = new[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0) };
                mesh.triangles = new[] { 0, 3, 1, 3, 0, 2 };
            }
            else if (type == PrimitiveType.Plane)
            {
                mesh.vertices = new[] { new Vector3(-5, 0, -5), new Vector3(5, 0, -5), new Vector3(-5, 0, 5), new Vector3(5, 0, 5) };
                mesh.triangles = new[] { 0, 2, 3, 0, 3, 1 };
            }
            go.AddComponent<MeshFilter>().sharedMesh = mesh;
            go.AddComponent<MeshRenderer>();
            if (type == PrimitiveType.Sphere) go.AddComponent<SphereCollider>();
            else if (type == PrimitiveType.Quad || type == PrimitiveType.Plane) go.AddComponent<MeshCollider>().sharedMesh = mesh;
            else go.AddComponent<BoxCollider>();
            return go;
        }
    }
}
