/*
 * Builds the desktop versions of the map menu panels. AssignVariables finds the panel GameObjects
 * under MenuCanvas by name and loads the button and toggle prefabs from Resources. Build then
 * picks a base-class builder by panel type and passes it the matching map or path list.
 * GetButtonsParent returns the Buttons child of the section selection panel found during that
 * lookup.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Concrete factory for building the desktop map panel UIs.
/// </summary>
public class DesktopMapPanelUIFactory : MapPanelUIFactory
{
    protected override void AssignVariables()
    {
        // GameObject.Find only returns active objects, so MenuCanvas must be active here; the
        // Transform.Find calls below also reach inactive children.
        var menuCanvasObject = GameObject.Find("MenuCanvas");
        mapPanelUIObject = menuCanvasObject.transform.Find("MapPanel").gameObject;
        mapSelectionPanelUIObject = mapPanelUIObject.transform.Find("MapSelectionPanel").gameObject;
        pathSelectionPanelUIObject = mapPanelUIObject.transform.Find("PathSelectionPanel").gameObject;

        mapControlsPanelUIObject = mapPanelUIObject.transform.Find("MapControlsPanel").gameObject;
        sectionSelectionPanelUIObject = mapControlsPanelUIObject.transform.Find("SectionSelectionPanel").gameObject;
        // Paths are relative to a Resources folder; Resources.Load returns null for a missing
        // prefab instead of throwing.
        mapSelectionButtonPrefab = Resources.Load<GameObject>("Prefabs/MapSelectionButton");
        sectionSelectionTogglePrefab = Resources.Load<GameObject>("Prefabs/SectionSelectionToggle");
    }

    /// <summary>
    /// maps holds one inner list per kind, indexed by the int value of MapType; the panel types
    /// that read it need it non-null.
    /// </summary>
    public override PanelUI Build(MapPanelUIType mapPanel, List<List<Map>> maps = null)
    {
        switch (mapPanel)
        {
            case MapPanelUIType.MapPanel:
                {
                    return BuildMapPanelUI(maps);
                }
            case MapPanelUIType.MapSelectionPanel:
                {
                    if (maps[(int)MapType.Map].Count > 0)
                    {
                        return BuildMapSelectionPanelUI(maps[(int)MapType.Map]);
                    }
                    return null;
                }

            case MapPanelUIType.PathSelectionPanel:
                {
                    if (maps[(int)MapType.Path].Count > 0)
                    {
                        return BuildPathSelectionPanelUI(maps[(int)MapType.Path]);
                    }
                    return null;
                }
            case MapPanelUIType.SectionSelectionPanel:
                {
                    // Uses the first map for the section toggles, or the first path when there are
                    // no maps.
                    if (maps[(int)MapType.Map].Count > 0)
                    {
                        return BuildSectionSelectionPanelUI(maps[(int)MapType.Map][0]);
                    }
                    return BuildSectionSelectionPanelUI(maps[(int)MapType.Path][0]);
                }
            case MapPanelUIType.MapControlsPanel:
                {
                    return BuildMapControlsPanelUI();
                }

            default:
                return null;
        }
    }

    protected override GameObject GetButtonsParent()
    {
        return sectionSelectionPanelUIObject.transform.Find("Buttons").gameObject;
    }
}
