using System.Collections.Generic;
using UnityEngine;

// Provides members for adding all UI for a panel, including buttons and UI text elements
public class PanelUI : ObjectWrapper {

    /// <summary>
    /// Tracks wrappers registered through AddComponent; the Unity hierarchy is changed separately.
    /// </summary>
    private List<ObjectWrapper> uiObjectList;    // All of the sections that appear on the panel

    public PanelUI(GameObject go) : base(go) {
        uiObjectList = new List<ObjectWrapper>();
    }

    public void AddObjectToList(ObjectWrapper ow) {
        uiObjectList.Add(ow);
    }

    public void RemoveObjectFromList(ObjectWrapper ow) {
        uiObjectList.Remove(ow);
    }

    public void AddComponent(ObjectWrapper ow) {
        AddObjectToList(ow);
        // Keeps world position, so the component stays in place on screen when reparented.
        ow.SetParent(objectTransform, true);
    }

    public void RemoveComponent(ObjectWrapper ow) {
        RemoveObjectFromList(ow);
        // Detaching moves the object to the scene root; it is not destroyed.
        ow.RemoveParent();
    }
}
