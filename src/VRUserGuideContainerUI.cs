/*
 * Builds the VR user guide container by wrapping the child objects named PersistentContent and
 * Content in PanelUI instances during construction.
 */
using UnityEngine;
using UnityEngine.UI;

public class VRUserGuideContainerUI : VRPanelContainerUI {

    public VRUserGuideContainerUI(GameObject go) : base(go)
    {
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
