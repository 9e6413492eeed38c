// Stand-in for UnityEngine.Object: identity, destroyed-equals-null, Instantiate (hierarchy clone), Destroy and the Find statics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int nextInstanceId = 1;
        int instanceId = nextInstanceId++;
        string objectName = "";
        internal bool destroyed;

        public string name
        {
            get { return this is Component c && c.gameObject is GameObject go ? go.name : objectName; }
            set { if (this is Component c && c.gameObject is GameObject go) go.name = value; else objectName = value; }
        }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public override int GetHashCode() { return instanceId; }

        public override bool Equals(object other)
        {
            if (other is Object o) return CompareObjects(this, o);
            return other == null && destroyed;
        }

        static bool CompareObjects(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object x, Object y) { return CompareObjects(x, y); }
        public static bool operator !=(Object x, Object y) { return !CompareObjects(x, y); }
        public static implicit operator bool(Object exists) { return !CompareObjects(exists, null); }

        protected internal virtual void OnStandInDestroy() { }

        internal void MarkDestroyed()
        {
            if (destroyed) return;
            destroyed = true;
            OnStandInDestroy();
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
            Frames.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj == null) return;
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
            DestroyNow(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go) go.DestroyHierarchy();
            else if (obj is Component c && c.gameObject != null) c.gameObject.RemoveComponent(c);
            else obj.MarkDestroyed();
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            go.sceneHandle = SceneManagement.SceneManager.DontDestroyOnLoadHandle;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in FindAll(type)) return o;
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in FindAll(typeof(T))) list.Add((T)o);
            return list.ToArray();
        }

        static IEnumerable<Object> FindAll(Type type)
        {
            foreach (GameObject go in GameObject.All.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
            }
        }

        public static Object Instantiate(Object original)
        {
            return Clone(original, null, true, null, null);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Clone(original, parent, false, null, null);
        }

        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            return Clone(original, parent, worldPositionStays, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, null, true, position, rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Clone(original, parent, true, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

        static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = (Object)original.MemberwiseClone();
                copy.instanceId = nextInstanceId++;
                copy.objectName = original.name + "(Clone)";
                CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(source, map);
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            root.name = source.name + "(Clone)";

            Transform t = root.transform;
            Vector3 worldPosition = source.transform.position;
            Quaternion worldRotation = source.transform.rotation;
            if (parent != null) t.SetParentSilently(parent);
            if (worldPositionStays && position == null) { t.position = worldPosition; t.rotation = worldRotation; }
            if (position != null) { t.position = position.Value; t.rotation = rotation.Value; }
            root.sceneHandle = parent != null ? parent.gameObject.scene.handle : SceneManagement.SceneManager.ActiveHandle;

            if (root.activeInHierarchy) root.Activate();
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.transform.GetType(), source.name);
            copy.activeSelfValue = source.activeSelf;
            copy.tag = source.tag;
            copy.layer = source.layer;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.CopyLocalFrom(source.transform);
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component cc = copy.CreateComponent(c.GetType());
                if (c is Behaviour b) ((Behaviour)cc).enabledValue = b.enabledValue;
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                if (child.gameObject.destroyed) continue;
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParentSilently(copy.transform);
                childCopy.transform.CopyLocalFrom(child);
            }
            return copy;
        }

        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        static List<FieldInfo> CopyableFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out List<FieldInfo> list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) continue;
                // Every instance field is collected, private and non-serialized ones included, so
                // a clone receives them all; Unity's Instantiate copies only serialized fields and
                // leaves the rest as a fresh instance sets them.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    list.Add(f);
            }
            fieldCache[type] = list;
            return list;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in CopyableFields(from.GetType()))
            {
                if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType) return value;
            if (value is Object) return map.TryGetValue(value, out object mapped) ? mapped : value;
            if (map.TryGetValue(value, out object done)) return done;
            if (value is Array array)
            {
                if (type.GetElementType().IsValueType) return array.Clone();
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (object item in (IList)value)
                    if (!(item is Delegate)) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (type.IsSerializable && !(value is Delegate) && type.Assembly != typeof(object).Assembly)
            {
                // Through the map, shared references and cycles between plain serializable objects
                // survive in the copy, and a null field stays null; Unity's serializer gives each
                // such reference its own copy and fills a null field of such a class with a new
                // instance.
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(copy, typeof(Delegate).IsAssignableFrom(f.FieldType) ? null : CopyValue(f.GetValue(value), map));
                return copy;
            }
            // Any other reference type, such as a Dictionary, ends up shared by the original and
            // the clone; Unity does not serialize such fields, so its clone keeps what its own
            // field initializers set.
            return value;
        }
    }
}
