/*
 * Builds the map UI panels from panel root objects and prefabs that a subclass supplies through
 * AssignVariables, and wires every button it creates to raise events through EventManager. Build
 * chooses a panel builder by MapPanelUIType, and each builder creates toggle buttons, wraps them
 * in a ToggleButtonMenuUI and returns a panel wrapper around its root object. Selection menus are
 * laid out as vertical columns of evenly spaced positions. Section buttons come from a Map's
 * section and element counts, with sections first and element groups after, and can be rebuilt
 * later through the public BuildSectionSelectionPanelButtons.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using ColorBlock = UnityEngine.UI.ColorBlock;

public class MapPanelUIFactory
{
    /// <summary>
    /// Panel root objects that the builders search for children by name; the base class never
    /// assigns them, so they must be set in an AssignVariables override before any Build call.
    /// </summary>
    protected GameObject mapPanelUIObject;
    protected GameObject mapSelectionPanelUIObject;
    protected GameObject pathSelectionPanelUIObject;
    protected GameObject sectionSelectionPanelUIObject;
    protected GameObject mapControlsPanelUIObject;

    /// <summary>
    /// Prefabs instantiated once for each section or element toggle and once for each map selection
    /// button.
    /// </summary>
    protected GameObject sectionSelectionTogglePrefab;
    protected GameObject mapSelectionButtonPrefab;

    /// <summary>
    /// Passed to each toggle button as its clicked colour set, with buttonNotClickedColors passed
    /// as the not-clicked set.
    /// </summary>
    protected ButtonColors buttonClickedColors = new ButtonColors {
        normal = new Color(1.0f, 0.6f, 0.0f),
        highlighted = new Color(1.0f, 0.6f, 0.0f),
        pressed = new Color(0.0f, 0.0f, 0.0f)
    };
    protected ButtonColors buttonNotClickedColors = new ButtonColors {
        normal = new Color(0.1f, 0.1f, 0.1f),
        highlighted = new Color(0.4f, 0.4f, 0.4f),
        pressed = new Color(1.0f, 0.6f, 0.0f)
    };

    public MapPanelUIFactory()
    {
        // AssignVariables is virtual, so a subclass override runs here before that subclass's
        // constructor body, and it cannot rely on anything that body sets.
        AssignVariables();
    }


    protected virtual void AssignVariables() { }

    /// <summary>
    /// maps is indexed by MapType, so maps[(int)MapType.Map] holds the maps and
    /// maps[(int)MapType.Path] holds the paths; the MapControlsPanel case does not read it and
    /// accepts null.
    /// </summary>
    public virtual PanelUI Build(MapPanelUIType mapPanel, List<List<Map>> maps = null)
    {
        switch (mapPanel)
        {
            case MapPanelUIType.MapPanel:
                return BuildMapPanelUI(maps);
            case MapPanelUIType.MapSelectionPanel:
                // A selection panel is built only when its list has entries; an empty list returns
                // null, which callers keep as an absent panel.
                if (maps[(int)MapType.Map].Count > 0)
                    return BuildMapSelectionPanelUI(maps[(int)MapType.Map]);
                return null;
            case MapPanelUIType.PathSelectionPanel:
                if (maps[(int)MapType.Path].Count > 0)
                    return BuildPathSelectionPanelUI(maps[(int)MapType.Path]);
                return null;
            case MapPanelUIType.SectionSelectionPanel:
                // The first section panel is built for the first map, or for the first path when
                // there are no maps.
                if (maps[(int)MapType.Map].Count > 0)
                    return BuildSectionSelectionPanelUI(maps[(int)MapType.Map][0]);
                else
                    return BuildSectionSelectionPanelUI(maps[(int)MapType.Path][0]);
            case MapPanelUIType.MapControlsPanel:
                return BuildMapControlsPanelUI();
            // Any other panel type, including TransformPanel in this class, returns null.
            default:
                return null;
        }
    }

    protected virtual PanelUI BuildMapControlsPanelUI()
    {
        ToggleButtonUI optionsButton = BuildOptionsButton();
        ToggleButtonUI[] list = { optionsButton };

        ToggleButtonMenuUI buttonMenu = new ToggleButtonMenuUI(mapControlsPanelUIObject.transform.Find("Buttons").gameObject, list, true, true);

        return new MapControlsPanelUI(mapControlsPanelUIObject, buttonMenu);
    }

    private ToggleButtonUI BuildOptionsButton()
    {
        // The options button has index 0 and starts untoggled; toggling it raises
        // MapOptionsToggledEvent(true) and untoggling it raises the event with false.
        ToggleButtonUI optionsButton = new ToggleButtonUI( mapControlsPanelUIObject.transform.Find("Buttons").Find("OptionsButton").gameObject, null, buttonClickedColors, buttonNotClickedColors, false, 0);
        optionsButton.AddToggleEvent(() => EventManager.Instance.TriggerEvent(new MapOptionsToggledEvent(true)));
        optionsButton.AddUntoggleEvent(() => EventManager.Instance.TriggerEvent(new MapOptionsToggledEvent(false)));
        return optionsButton;
    }
    
    protected virtual PanelUI BuildMapPanelUI(List<List<Map>> maps)
    {
        ToggleButtonUI[] list = BuildMapPanelButtons(maps);

        ToggleButtonMenuUI buttonMenu = new ToggleButtonMenuUI(mapPanelUIObject.transform.Find("Buttons").gameObject, list, true);
        return new MapPanelUI(mapPanelUIObject, buttonMenu);
    }

    protected virtual ToggleButtonUI[] BuildMapPanelButtons(List<List<Map>> maps)
    {
        Transform mapPanelButtonsParent = mapPanelUIObject.transform.Find("Buttons");
        // There is one button for each child under Buttons, in child order, and child i is paired
        // with maps[i], so maps needs at least as many lists as there are children.
        ToggleButtonUI[] mapPanelButtons = new ToggleButtonUI[mapPanelButtonsParent.childCount];

        for (int i = 0; i < mapPanelButtons.Length; i++)
        {
            GameObject mapPanelButton = mapPanelButtonsParent.GetChild(i).gameObject;

            mapPanelButtons[i] = new ToggleButtonUI(mapPanelButton, null, buttonClickedColors, buttonNotClickedColors, false, i);
            // The for variable is shared across iterations, so each lambda captures this
            // per-iteration copy; without it, every button would report the final value of i.
            int mapMenuOptionIndex = i;
            mapPanelButtons[i].AddToggleEvent(() => EventManager.Instance.TriggerEvent(new MapMenuOptionToggledEvent(mapMenuOptionIndex, true)));
            mapPanelButtons[i].AddUntoggleEvent(() => EventManager.Instance.TriggerEvent(new MapMenuOptionToggledEvent(mapMenuOptionIndex, false)));

            // A button whose list is empty is hidden but still kept in the returned array, so
            // array indices keep matching MapType values.
            if (maps[i].Count == 0)
                mapPanelButton.SetActive(false);
        }

        // With no maps, the path button takes the map button's position.
        if (maps[(int)MapType.Map].Count == 0)
            mapPanelButtons[(int)MapType.Path].GetGameObject().GetComponent<RectTransform>().anchoredPosition3D = mapPanelButtons[(int)MapType.Map].GetGameObject().GetComponent<RectTransform>().anchoredPosition3D;
        
        return mapPanelButtons;
    }

    protected PanelUI BuildSectionSelectionPanelUI(Map map)
    {
        ToggleUI[] list = BuildSectionSelectionPanelButtons(map);
        
        ToggleButtonMenuUI buttonMenu = new ToggleButtonMenuUI(GetButtonsParent(), list, false, true);
        // Buttons are stacked 35 units apart, starting at the origin.
        buttonMenu.PositionButtons(FindSelectionButtonPositions(list.Length));
        
        return new SectionSelectionPanelUI(sectionSelectionPanelUIObject, buttonMenu);
    }

    protected virtual GameObject GetButtonsParent()
    {
        return sectionSelectionPanelUIObject.transform.Find("Buttons").gameObject;
    }

    public ToggleUI[] BuildSectionSelectionPanelButtons(Map map)
    {
        // Sections fill the first slots and element groups fill the rest; for example, 2 sections
        // and 3 elements give a length of 5, with elements at slots 2, 3 and 4.
        ToggleUI[] list = new ToggleUI[map.GetSectionButtonCount() + map.GetElementButtonCount()];
        BuildButtonsForSections(list, map);
        BuildButtonsForElements(list, map);

        return list;
    }

    private void BuildButtonsForSections(ToggleUI[] buttons, Map map)
    {
        for (int i = 0; i < map.GetSectionButtonCount(); i++)
        {
            buttons[i] = BuildSectionSelectionPanelButton(map, i);
        }
    }

    private void BuildButtonsForElements(ToggleUI[] buttons, Map map)
    {
        // A fixed en-US culture without user overrides makes title casing the same on every
        // machine, so "water pipes" becomes "Water Pipes".
        TextInfo textInfo = new CultureInfo("en-US", false).TextInfo;

        // Element buttons start right after the section buttons, but each one raises its element
        // group index i, not its slot j + i.
        int j = map.GetSectionButtonCount();
        for (int i = 0; i < map.GetElementButtonCount(); i++)
        {
            int buttonGroupIndex = i;
            GameObject newToggleObject = Object.Instantiate(sectionSelectionTogglePrefab);
            buttons[j + i] = new ToggleUI(newToggleObject, textInfo.ToTitleCase(map.GetElementButtonName(i)), map.GetElementButtonActive(i));
            buttons[j + i].AddToggleEvent(() => EventManager.Instance.TriggerEvent(new ElementGroupToggleEvent(buttonGroupIndex, true)));
            buttons[j + i].AddUntoggleEvent(() => EventManager.Instance.TriggerEvent(new ElementGroupToggleEvent(buttonGroupIndex, false)));
        }
    }

    /// <summary>
    /// Walks the section tree depth-first and adds each name the first time it is seen, so a name
    /// repeated in nested sections appears only once; a null array ends that branch.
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
    /// Collects the names of hidable element groups across this section and all nested sections,
    /// without duplicates.
    /// </summary>
    private void FindTogglingElementNames(List<string> elementNamesList, IMapSection mapSection)
    {
        if (mapSection.ElementGroupDictionary != null)
        {
            foreach (KeyValuePair<string, IMapElementGroup> kvp in mapSection.ElementGroupDictionary)
            {
                string elementName = kvp.Key;
                // Both button group keys are merged under the single name "buttons", so they
                // produce one entry.
                if (elementName.Equals("appending_area_buttons") || elementName.Equals("in_map_area_buttons"))
                {
                    elementName = "buttons";
                }
                if (kvp.Value.IsHidable && !elementNamesList.Contains(elementName))
                {
                    elementNamesList.Add(elementName);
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
    /// Returns a new list holding the parent path followed by this index and leaves the parent list
    /// unchanged; for example, [0, 2] with index 1 gives [0, 2, 1].
    /// </summary>
    private List<int> BuildSectionHierarchyList(int sectionIndex, List<int> upperSectionHierarchyList)
    {
        List<int> sectionHierarchyList = new List<int>();
        sectionHierarchyList.AddRange(upperSectionHierarchyList);
        sectionHierarchyList.Add(sectionIndex);
        return sectionHierarchyList;
    }

    private ToggleUI BuildSectionSelectionPanelButton(Map map, int sectionButtonIndex)
    {
        GameObject newToggleObject = Object.Instantiate(sectionSelectionTogglePrefab);

        ToggleUI toggle = new ToggleUI(newToggleObject, map.GetSectionButtonName(sectionButtonIndex), map.GetSectionButtonActive(sectionButtonIndex));
        toggle.AddToggleEvent(() => EventManager.Instance.TriggerEvent(new SectionToggledEvent(sectionButtonIndex,true)));
        toggle.AddUntoggleEvent(() => EventManager.Instance.TriggerEvent(new SectionToggledEvent(sectionButtonIndex, false)));
        
        return toggle;
    }
    /// <summary>
    /// Positions go down one column in steps of 35; for example, a count of 3 gives (0,0), (0,-35)
    /// and (0,-70), and a count of 0 gives an empty array.
    /// </summary>
    public Vector3[] FindSelectionButtonPositions(int count)
    {
        Vector3[] positions = new Vector3[count];

        Vector3 basePos = new Vector3(0.0f,0.0f);
        float posOffset = 0.0f;

        for (int i = 0; i < count; i++)
        {
            posOffset = -35f * i;
            positions[i] = basePos + new Vector3(0.0f, posOffset);
        }
        return positions;
    }
    /// <summary>
    /// Same column layout with a spacing of 50, so 3 buttons sit at 0, -50 and -100.
    /// </summary>
    public Vector3[] FindMapSelectionButtonPositions(int count)
    {
        Vector3[] positions = new Vector3[count];

        Vector3 basePos = new Vector3(0.0f, 0.0f);
        float posOffset = 0.0f;

        for (int i = 0; i < count; i++)
        {
            posOffset = -50f * i;
            positions[i] = basePos + new Vector3(0.0f, posOffset);
        }
        return positions;
    }

    protected PanelUI BuildMapSelectionPanelUI(List<Map> maps)
    {
        ToggleButtonUI[] list = BuildMapSelectionPanelButtons((int)MapType.Map,maps);

        ToggleButtonMenuUI buttonMenu = new ToggleButtonMenuUI(mapSelectionPanelUIObject.transform.Find("Buttons").gameObject, list, true);

        buttonMenu.PositionButtons(FindMapSelectionButtonPositions(list.Length));

        return new MapSelectionPanelUI(mapSelectionPanelUIObject, buttonMenu);
    }

    protected PanelUI BuildPathSelectionPanelUI(List<Map> paths)
    {
        ToggleButtonUI[] list = BuildMapSelectionPanelButtons((int)MapType.Path,paths);

        ToggleButtonMenuUI buttonMenu = new ToggleButtonMenuUI(pathSelectionPanelUIObject.transform.Find("Buttons").gameObject, list, true);

        buttonMenu.PositionButtons(FindMapSelectionButtonPositions(list.Length));

        return new MapSelectionPanelUI(pathSelectionPanelUIObject, buttonMenu);
    }

    private ToggleButtonUI[] BuildMapSelectionPanelButtons(int mapType,List<Map> maps)
    {
        ToggleButtonUI[] mapSelectionButtons = new ToggleButtonUI[maps.Count];

        for (int j = 0; j < maps.Count; j++)
        {
            // Only the lambdas need this copy; index: j is evaluated right away while the
            // constructor runs.
            int mapIndex = j;
            // Each button starts toggled when its map is active, and index is its position in the
            // list.
            ToggleButtonUI button = new ToggleButtonUI(Object.Instantiate(mapSelectionButtonPrefab), 
                maps[j].Name, buttonClickedColors, buttonNotClickedColors, maps[j].IsActive, index:j);
            button.AddToggleEvent(() => EventManager.Instance.TriggerEvent(new MapToggledEvent(mapType, mapIndex, true)));
            button.AddUntoggleEvent(() => EventManager.Instance.TriggerEvent(new MapToggledEvent(mapType, mapIndex, false)));
            mapSelectionButtons[j] = button;
        }
        return mapSelectionButtons;
    }
}
