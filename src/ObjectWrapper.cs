/*
 * Wraps a GameObject and caches its transform at construction, and offers activation, parenting
 * and destruction helpers that the panel, menu and button classes build on.
 */
using UnityEngine;

// A UI parent class, holding relevant functions 
public class ObjectWrapper {

    protected GameObject go;
    protected Transform objectTransform;

    public ObjectWrapper(GameObject go) {
        this.go = go;
        objectTransform = go.transform;
    }

    public void ToggleObject() {
        // Reads activeInHierarchy, so an object under an inactive parent counts as off and gets
        // SetActive(true), even if its own flag was already true.
        go.SetActive(!go.activeInHierarchy);
    }

    public void SetActive(bool value) {
        go.SetActive(value);
    }

    /// <summary>
    /// With worldPositionStays true the world placement is kept; with false the local values are
    /// kept relative to the new parent, as the toggle menu does.
    /// </summary>
    public void SetParent(Transform parent, bool worldPositionStays = true) {
        objectTransform.SetParent(parent, worldPositionStays);
    }

    public void RemoveParent() {        
        objectTransform.parent = null;
    }

    public GameObject GetGameObject() {
        return go;
    }

    // add children
    public void AddChild(Transform childObject, bool worldPositionStays = true) {
        childObject.SetParent(objectTransform, worldPositionStays);
    }

    // remove children
    public void RemoveChild(string childName) {
        // Find searches direct children by name, or a path using '/'; an unknown name makes this
        // throw.
        objectTransform.Find(childName).parent = null;
    }

    // remove all children
    public void RemoveAllChildrent() {
        // Runs from last to first because each detach lowers childCount and shifts later indexes;
        // counting upward would skip every other child.
        for (int i = objectTransform.childCount - 1; i >= 0; i--) {
            objectTransform.GetChild(i).parent = null;
        }
    }

    public void DestroyObject() {
        Object.Destroy(go);
    }

    /// <summary>
    /// False whenever this object or any ancestor is inactive.
    /// </summary>
    public bool IsActive() {
        return go.activeInHierarchy;
    }
}
