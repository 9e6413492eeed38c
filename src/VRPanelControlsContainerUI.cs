/*
 * Wraps the panel-controls sub-panel. It first initializes the VRPanelControlBehaviour on the
 * object, then wraps the "PersistentContent" and "Content" children as PanelUI.
 */
using UnityEngine;
using UnityEngine.UI;
using Leap.Unity.Interaction;
/// <summary>
/// Class to hold ui for Panel Controls
/// </summary>
public class VRPanelControlsContainerUI : VRPanelContainerUI
{
    public VRPanelControlsContainerUI(GameObject go) : base(go)
    {
        // This throws if the object has no VRPanelControlBehaviour component.
        go.GetComponent<VRPanelControlBehaviour>().Initialize();
        BuildPersistentContent();
        BuildContent();
    }
    
    public override void BuildContent()
    {
        content = new PanelUI(go.transform.Find("Content").gameObject);
    }

    public override void BuildPersistentContent()
    {
        persistentContent = new PanelUI(go.transform.Find("PersistentContent").gameObject);
    }
}
