// Stand-in for UnityEngine.Transform: hierarchy and position/rotation/scale maths through parents.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; } = Vector3.zero;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentTransform != null) t = t.parentTransform;
                return t;
            }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform found = null;
                foreach (Transform child in t.children)
                    if (child.name == part) { found = child; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTransform) return;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            SetParentSilently(p);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            bool active = gameObject.activeInHierarchy;
            if (!wasActive && active) gameObject.Activate();
            else if (wasActive && !active) gameObject.Deactivate();
        }

        internal void SetParentSilently(Transform p)
        {
            if (parentTransform != null)
            {
                gameObject.sceneHandle = root.gameObject.sceneHandle;
                parentTransform.children.Remove(this);
            }
            parentTransform = p;
            if (p != null) p.children.Add(this);
        }

        internal virtual void CopyLocalFrom(Transform other)
        {
            localPosition = other.localPosition;
            localRotation = other.localRotation;
            localScale = other.localScale;
        }

        static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }

        public int GetSiblingIndex()
        {
            if (parentTransform != null) return parentTransform.children.IndexOf(this);
            int index = 0;
            foreach (GameObject go in GameObject.All)
            {
                if (go == gameObject) return index;
                if (go.transform.parentTransform == null) index++;
            }
            return 0;
        }

        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place in this stub, while Unity reorders it among the
            // scene's root objects.
            if (parentTransform == null) return;
            List<Transform> list = parentTransform.children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = localRotation * Vector3.Scale(localScale, position) + localPosition;
            return parentTransform == null ? p : parentTransform.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = parentTransform == null ? position : parentTransform.InverseTransformPoint(position);
            return InverseScale(Quaternion.Inverse(localRotation) * (p - localPosition));
        }

        public Vector3 TransformVector(Vector3 vector)
        {
            Vector3 v = localRotation * Vector3.Scale(localScale, vector);
            return parentTransform == null ? v : parentTransform.TransformVector(v);
        }

        public Vector3 InverseTransformVector(Vector3 vector)
        {
            Vector3 v = parentTransform == null ? vector : parentTransform.InverseTransformVector(vector);
            return InverseScale(Quaternion.Inverse(localRotation) * v);
        }

        Vector3 InverseScale(Vector3 v)
        {
            return new Vector3(Divide(v.x, localScale.x), Divide(v.y, localScale.y), Divide(v.z, localScale.z));
        }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
        public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : TransformDirection(translation);
        }

        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
        public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }

        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self); }
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) { Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo); }
        public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }

        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }
}
