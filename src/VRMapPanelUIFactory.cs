/*
 * Builds the VR hand-HUD map panels from scene objects and from prefabs in Resources. The
 * constructor finds the MapSelection and MapTransform sub-menus and loads the toggle prefabs,
 * which the builders instantiate later. Build chooses a panel type. The selection panel gets map,
 * path and section toggle menus laid out in grids by FindButtonPositions, and each toggle raises
 * an EventManager event that carries its kind and index. The transform panel is given the first
 * map's name. The maps lists are indexed by MapType, so entries must exist at both the Map and
 * Path indices.
 */
using Leap.Unity;
using Leap.Unity.Interaction;
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class builds and places the VR UI objects for the map panel.
/// Hierarchy - GameObject -> AbstractPanelUI(s) -> Inspectable(s) ->
/// ObjectWrapper(s) -> Individual UnityEngine objects
/// </summary>
public class VRMapPanelUIFactory : MapPanelUIFactory
{
    /// <summary>
    /// Root of the transform sub-menu; the map panel root and the selection root come from the base
    /// factory.
    /// </summary>
    private GameObject mapTransformPanelUIObject;
    /// <summary>
    /// On-state colors: the normal color is full cyan and the highlight is lighter and half
    /// transparent. base_color is left at its default.
    /// </summary>
    protected ButtonColors onColors = new ButtonColors
    {
        normal = new Color(0, 1, 1, 1.0f),
        highlighted = new Color(0.2f, 1, 1, 0.5f),
        pressed = new Color(0.6f, 1, 1, 1.0f)
    };
    /// <summary>
    /// Off-state colors: the normal color is a dark, half-transparent cyan. base_color is left at
    /// its default here too.
    /// </summary>
    protected ButtonColors offColors = new ButtonColors
    {
        normal = new Color(0, 0.25f, 0.25f, 0.5f),
        highlighted = new Color(0, 1, 1, 0.5f),
        pressed = new Color(0.5f, 1, 1, 1.0f)
    };

    public VRMapPanelUIFactory(GameObject mapPanelUIObject)
    {
        this.mapPanelUIObject = mapPanelUIObject;
        // Both sub-menus must sit under a SubMenus child. Find returns null for a missing name and
        // the .gameObject access then throws, so this prefab hierarchy is required.
        mapSelectionPanelUIObject = mapPanelUIObject.transform.Find("SubMenus").Find("MapSelection").gameObject;
        mapTransformPanelUIObject = mapPanelUIObject.transform.Find("SubMenus").Find("MapTransform").gameObject;
        // The prefabs are loaded once here. Resources.Load returns null for a missing path, which
        // only shows up later at GameObject.Instantiate.
        LoadResources();
    }

    private void LoadResources()
    {
        mapSelectionButtonPrefab = Resources.Load<GameObject>("VR/HandHUDMapToggle");
        sectionSelectionTogglePrefab = Resources.Load<GameObject>("VR/HandHUDSectionToggle");
    }

    /// <summary>
    /// Builds the map panel UI depending on the type - Map selection panel or transform panel.
    /// </summary>
    public VRPanelContainerUI Build(MapPanelUIType mapPanel, List<List<Map>> maps = null)
    {
        switch (mapPanel)
        {
            case MapPanelUIType.MapSelectionPanel:
                return BuildMapSelectionPanelUI(maps);
            case MapPanelUIType.TransformPanel:
                // This case reads maps[(int)MapType.Map][0], so maps must be non-null and hold at
                // least one map at that index. Unknown panel types return null.
                return BuildTransformPanelUI(maps[(int)MapType.Map][0].Name);
            default:
                return null;
        }
    }

    /// <summary>
    /// Builds the map panel with its menu option buttons.
    /// The first menu option button is toggled on.
    /// </summary>
    /// <param name="maps">Maps of the panel.</param>
    protected override PanelUI BuildMapPanelUI(List<List<Map>> maps)
    {
        // The buttons come from the existing children of PersistentContent/Buttons rather than
        // from prefabs, so the menu has exactly one button per child.
        VRToggleButtonUI[] buttons = BuildMapPanelButtons();
        GameObject buttonsParent = mapPanelUIObject.transform.Find("PersistentContent").Find("Buttons").gameObject;
        new VRToggleMenuUI(buttonsParent, buttons, true, true);
        return new PanelUI(mapPanelUIObject);
    }

    private VRToggleButtonUI[] BuildMapPanelButtons()
    {
        Transform buttons = mapPanelUIObject.transform.Find("PersistentContent").Find("Buttons");
        VRToggleButtonUI[] mapMenuButtons = new VRToggleButtonUI[buttons.childCount];
        for (int i = 0; i < mapMenuButtons.Length; i++)
        {
            // The event is created once per button and holds that button's index, so every press
            // of button i re-sends the same MapMenuOptionToggledEvent for option i with true.
            MapMenuOptionToggledEvent toggleEvent = new MapMenuOptionToggledEvent(i, true);
            GameObject buttonObject = buttons.GetChild(i).gameObject;
            // The first option starts toggled on; the menu built over these buttons records it.
            mapMenuButtons[i] = new VRToggleButtonUI(buttonObject, null, onColors, offColors,
                i == 0, i);
            mapMenuButtons[i].AddPressEvent(() =>
            {
                EventManager.Instance.TriggerEvent(toggleEvent);
            });
        }
        return mapMenuButtons;
    }

    /// <summary>
    /// Gets the content object of the map selection panel, which holds the button menus.
    /// </summary>
    protected override GameObject GetButtonsParent()
    {
        return mapSelectionPanelUIObject.transform.Find("Content").gameObject;
    }

    /// <summary>
    /// Builds section selection menu which has the section and element group buttons.
    /// </summary>
    private VRToggleMenuUI BuildSectionSelectionMenu(Map map)
    {
        VRToggleUI[] sectionButtons = BuildSectionSelectionPanelButtons(map);
        GameObject sectionSelectionButtonsParent = GetButtonsParent().transform.Find("SectionSelection").gameObject;
        VRToggleMenuUI sectionButtonMenu =
            new VRToggleMenuUI(sectionSelectionButtonsParent, sectionButtons, false, true);
        // Two columns: with xOffset 0.04 and xGap 0.12, column 0 sits at x 0.04 and column 1 at
        // -0.08. Rows start at y 0.0775 and each row adds 0.0285.
        sectionButtonMenu.PositionButtons(
            FindButtonPositions(sectionButtons.Length, 2, 0.04f, 0.0775f, 0.12f, 0.0285f));
        return sectionButtonMenu;
    }

    /// <summary>
    /// Builds the check boxes for section selection, followed by the check boxes for element groups.
    /// </summary>
    public VRToggleCheckBox[] BuildSectionSelectionPanelButtons(Map map)
    {
        // Sections fill indices 0 to S-1 and element groups fill S to S+E-1. For example, 3
        // sections and 2 groups give 5 slots, with the groups at 3 and 4. The two ranges never
        // overlap, so the order of the two fill calls does not matter.
        VRToggleCheckBox[] sectionSelectionButtons =
            new VRToggleCheckBox[map.GetSectionButtonCount() + map.GetElementButtonCount()];
        BuildButtonsForSections(sectionSelectionButtons, map);
        BuildButtonsForElements(sectionSelectionButtons, map);
        return sectionSelectionButtons;
    }

    private void BuildButtonsForSections(VRToggleUI[] buttons, Map map)
    {
        for (int i = 0; i < map.GetSectionButtonCount(); i++)
        {
            buttons[i] = BuildSectionSelectionPanelButton(map, i);
        }
    }

    private void BuildButtonsForElements(VRToggleUI[] buttons, Map map)
    {
        // ToTitleCase capitalises the first letter of each word, so "in map buttons" becomes "In
        // Map Buttons". Words that are already all upper case are kept as they are.
        TextInfo ti = new CultureInfo("en-US", false).TextInfo;
        int buttonOffset = map.GetSectionButtonCount();
        for (int i = 0; i < map.GetElementButtonCount(); i++)
        {
            // A for-loop variable is one variable shared by all iterations, so each lambda
            // captures this per-iteration copy instead; without it every callback would see the
            // final value of i.
            int buttonIndex = i;
            GameObject buttonObject = GameObject.Instantiate(sectionSelectionTogglePrefab);
            // The check box's own index is shifted past the section buttons, but
            // ElementGroupToggleEvent carries the group-relative index. With 3 sections, group 0
            // sits in slot 3 and reports 0.
            buttons[buttonOffset + i] =
                new VRToggleCheckBox(buttonObject, ti.ToTitleCase(map.GetElementButtonName(i)),
                onColors, offColors, map.GetElementButtonActive(i), buttonOffset + i);
            buttons[buttonOffset + i].AddToggleEvent(() =>
            {
                EventManager.Instance.TriggerEvent(new ElementGroupToggleEvent(
                    buttonIndex, true));
            });
            buttons[buttonOffset + i].AddUnToggleEvent(() =>
            {
                EventManager.Instance.TriggerEvent(new ElementGroupToggleEvent(
                    buttonIndex, false));
            });
        }
    }

    /// <summary>
    /// Walks the section tree depth first and adds each name the first time it is seen. A null
    /// child array ends that branch. Duplicates are found with a linear Contains, so the cost grows
    /// with the square of the number of distinct names.
    /// </summary>
    private void FindSectionNames(List<string> sectionNamesList, IMapSection[] mapSections)
    {
        if (mapSections != null)
        {
            for (int i = 0; i < mapSections.Length; i++)
            {
                if (!sectionNamesList.Contains(mapSections[i].Name))
                {
                    sectionNamesList.Add(mapSections[i].Name);
                }
                FindSectionNames(sectionNamesList, mapSections[i].MapSections);
            }
        }
    }

    /// <summary>
    /// Collects the names of hidable element groups from this section and every nested section,
    /// without duplicates. mapSection itself must be non-null; only its dictionary and its child
    /// array may be null.
    /// </summary>
    private void FindTogglingElementNames(List<string> elementNamesList, IMapSection mapSection)
    {
        if (mapSection.ElementGroupDictionary != null)
        {
            foreach (KeyValuePair<string, IMapElementGroup> entry in mapSection.ElementGroupDictionary)
            {
                string name = entry.Key;
                // Both area-button groups are reported under the single name "buttons", so one
                // entry covers both.
                if (name.Equals("appending_area_buttons")
                    || name.Equals("in_map_area_buttons"))
                {
                    name = "buttons";
                }
                // Hidability is checked on the group being visited, so the merged "buttons" entry
                // is added if either area-button group is hidable.
                if (entry.Value.IsHidable && !elementNamesList.Contains(name))
                {
                    elementNamesList.Add(name);
                }
            }
        }
        if (mapSection.MapSections != null)
        {
            for (int i = 0; i < mapSection.MapSections.Length; i++)
            {
                FindTogglingElementNames(elementNamesList, mapSection.MapSections[i]);
            }
        }
    }

    /// <summary>
    /// Returns a new list made of the parent path plus this index, e.g. [0, 2] with 1 gives [0, 2,
    /// 1]. The parent list is not changed.
    /// </summary>
    private List<int> BuildSectionHierarchyList(int sectionIndex, List<int> upperSectionHierarchyList)
    {
        List<int> sectionHierarchyList = new List<int>();
        sectionHierarchyList.AddRange(upperSectionHierarchyList);
        sectionHierarchyList.Add(sectionIndex);
        return sectionHierarchyList;
    }

    private VRToggleUI BuildSectionSelectionPanelButton(Map map, int sectionButtonIndex)
    {
        // sectionButtonIndex is a parameter, so each lambda already holds its own value. Toggle
        // and untoggle raise SectionToggledEvent with true or false for that index.
        VRToggleCheckBox toggleButton = new VRToggleCheckBox(
            GameObject.Instantiate(sectionSelectionTogglePrefab),
            map.GetSectionButtonName(sectionButtonIndex), onColors, offColors,
            map.GetSectionButtonActive(sectionButtonIndex), sectionButtonIndex);
        toggleButton.AddToggleEvent(() =>
        {
            EventManager.Instance.TriggerEvent(new SectionToggledEvent(sectionButtonIndex, true));
        });
        toggleButton.AddUnToggleEvent(() =>
        {
            EventManager.Instance.TriggerEvent(new SectionToggledEvent(sectionButtonIndex, false));
        });
        return toggleButton;
    }

    /// <summary>
    /// Lays the buttons out in row-major order: the column is i % colCount and the row is floor(i /
    /// colCount). x moves left by xGap per column from xOffset, y grows by yGap per row, and z is
    /// fixed at -0.005. With 3 columns, offsets 0.022 and -0.0575 and gaps 0.086 and 0.0335, button
    /// 4 is column 1, row 1, at (-0.064, -0.024, -0.005).
    /// </summary>
    public Vector3[] FindButtonPositions(int count, int colCount, float xOffset, float yOffset, float xGap, float yGap)
    {
        Vector3[] localButtonPositions = new Vector3[count];
        float x = 0, y = 0;
        for (int i = 0; i < count; i++)
        {
            x = xOffset - (i % colCount) * xGap;
            y = yOffset + Mathf.Floor((float)i / (float)colCount) * yGap;
            localButtonPositions[i] = new Vector3(x, y, -0.005f);
        }
        // More than 10 buttons only logs an error, and positions for all count buttons are still
        // returned. A colCount of 0 throws DivideByZeroException in the integer modulo once count
        // is above zero.
        if (count > 10)
        {
            Debug.LogError("selection button limit exceeded");
        }
        return localButtonPositions;
    }

    /// <summary>
    /// Build the map selection panel UI.
    /// </summary>
    protected VRPanelContainerUI BuildMapSelectionPanelUI(List<List<Map>> maps)
    {
        // The map and path menus use different child containers under the same content object. The
        // path menu starts hidden, so the map list shows first.
        VRToggleMenuUI mapSelectionButtonMenu = BuildMapToggleMenu(maps[(int)MapType.Map]);
        VRToggleMenuUI pathSelectionButtonMenu = BuildPathToggleMenu(maps[(int)MapType.Path]);
        pathSelectionButtonMenu.SetActive(false);
        // The section menu is built from the first map only, so maps[Map] must be non-empty.
        VRToggleMenuUI sectionSelectionButtonMenu = BuildSectionSelectionMenu(maps[(int)MapType.Map][0]);
        return new VRMapSelectionPanelUI(mapSelectionPanelUIObject, mapSelectionButtonMenu,
            pathSelectionButtonMenu, sectionSelectionButtonMenu);
    }

    private VRToggleMenuUI BuildMapToggleMenu(List<Map> maps)
    {
        VRToggleButtonUI[] mapToggleButtons = BuildMapSelectionPanelButtons((int)MapType.Map, maps);
        GameObject mapSelectionButtonsParent = GetButtonsParent().transform.Find("MapSelection").gameObject;
        VRToggleMenuUI mapSelectionButtonMenu =
            new VRToggleMenuUI(mapSelectionButtonsParent, mapToggleButtons, true, false);
        mapSelectionButtonMenu.PositionButtons(
            FindButtonPositions(mapToggleButtons.Length, 3, 0.022f, -0.0575f, 0.086f, 0.0335f));
        return mapSelectionButtonMenu;
    }

    private VRToggleMenuUI BuildPathToggleMenu(List<Map> maps)
    {
        VRToggleButtonUI[] pathToggleButtons = BuildMapSelectionPanelButtons((int)MapType.Path, maps);
        GameObject mapSelectionButtonsParent = GetButtonsParent().transform.Find("PathSelection").gameObject;
        VRToggleMenuUI mapSelectionButtonMenu =
            new VRToggleMenuUI(mapSelectionButtonsParent, pathToggleButtons, true, false);
        mapSelectionButtonMenu.PositionButtons(
            FindButtonPositions(pathToggleButtons.Length, 3, 0.022f, -0.0575f, 0.086f, 0.0335f));
        return mapSelectionButtonMenu;
    }

    /// <summary>
    /// Build the button for map selection, and add event that is triggered when the button is toggled.
    /// </summary>
    private VRToggleButtonUI[] BuildMapSelectionPanelButtons(int mapType, List<Map> maps)
    {
        VRToggleButtonUI[] mapButtons = new VRToggleButtonUI[maps.Count];
        FindSelectionButtonPositions(mapButtons.Length);
        for (int i = 0; i < mapButtons.Length; i++)
        {
            // Per-iteration copy for the closures, for the same reason as in
            // BuildButtonsForElements.
            int mapIndex = i;
            GameObject buttonObject = GameObject.Instantiate(mapSelectionButtonPrefab);
            // The i == 0 flag marks the first entry. The events carry mapType, so listeners can
            // tell a map toggle from a path toggle that has the same index.
            mapButtons[i] = new VRToggleButtonUI(buttonObject, maps[i].Name, onColors, offColors, i == 0, i);
            mapButtons[i].AddToggleEvent(() =>
            {
                EventManager.Instance.TriggerEvent(new MapToggledEvent(mapType, mapIndex, true));
            });
            mapButtons[i].AddUnToggleEvent(() =>
            {
                EventManager.Instance.TriggerEvent(new MapToggledEvent(mapType, mapIndex, false));
            });
        }
        return mapButtons;
    }

    /// <summary>
    /// Build the map transform panel UI.
    /// </summary>
    private VRPanelContainerUI BuildTransformPanelUI(string mapName)
    {
        // mapName only sets the starting title; the transform panel updates its title itself on
        // MapChangedEvent.
        return new VRMapTransformPanelUI(mapTransformPanelUIObject, mapName);
    }
}
