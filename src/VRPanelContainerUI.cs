using UnityEngine;

/// <summary>
/// Base class for VR UI containers. Should show that every UI container can actively turnoff sub panels.
/// </summary>
public abstract class VRPanelContainerUI : PanelUI
{
    protected PanelUI persistentContent;
    protected PanelUI content;
    /// <summary>
    /// Starts as an empty array so TurnOffSubPanels can loop safely before any sub menus are built.
    /// </summary>
    protected VRPanelContainerUI[] subPanels = new VRPanelContainerUI[0];


    public VRPanelContainerUI(GameObject go) : base(go)
    {
    }

    public void SetContentActive(bool value)
    {
        content.SetActive(value);
    }

    /// <summary>
    /// Hides and resets this panel before recursing, so every descendant ends up inactive and
    /// reset; an empty subPanels ends the recursion.
    /// </summary>
    public virtual void TurnOffSubPanels()
    {
        SetContentActive(false);
        SetActive(false);
        Reset();
        for (int x = 0; x < subPanels.Length; x++)
        {
            subPanels[x].TurnOffSubPanels();
        }
    }

    public abstract void BuildPersistentContent();

    public virtual void BuildContent()
    {
        return;
    }

    public virtual void BuildSubMenus()
    {
        return;
    }

    public virtual void Reset()
    {
        return;
    }
}
