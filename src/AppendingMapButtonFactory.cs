/*
 * Builds map buttons from data. The constructor reads ISVR once and loads either the VR or the
 * desktop pair of prefabs from Resources. CreateMapButton merges the button's own properties over
 * the collection defaults and stores the merged copy back in the button data. It then chooses an
 * aerial or flowsheet button by button_type, sets its position, and parents it under
 * buttonsParent. Desktop instances get a ButtonCursorChanger. Each builder wraps the new instance
 * in its map element class and calls Initialize before returning it.
 */
using UnityEngine;
using UnityEngine.UI;

class AppendingMapButtonFactory : IMapButtonFactory
{
    private GameObject buttonOnMapPrefab;
    private GameObject buttonOnFlowsheetPrefab;

    public AppendingMapButtonFactory()
    {
        LoadPrefabs();
    }

    private void LoadPrefabs()
    {
        if (PlatformConfigurator.Instance.ISVR)
        {
            buttonOnMapPrefab = Resources.Load<GameObject>("Prefabs/VRButtonOnMap3D");
            buttonOnFlowsheetPrefab = Resources.Load<GameObject>("Prefabs/FlowsheetVRButton");
        }
        else
        {
            buttonOnMapPrefab = Resources.Load<GameObject>("Prefabs/ButtonOnMap3D");
            buttonOnFlowsheetPrefab = Resources.Load<GameObject>("Prefabs/Flowsheet_Button");
        }
    }

    public MapElement CreateMapButton(AppendingAreaButtonData mapButtonData, MapButtonCommonPropertiesData propertiesData, Transform buttonsParent)
    {
        // The merged result replaces the data's own properties. Calling this again with the same
        // data merges over values that are already merged.
        mapButtonData.default_properties = OverriddeCommonMapButtonProperties(mapButtonData.default_properties, propertiesData);
        MapElement mapButton;

        // Any other value, including a null type, falls to the default case and builds an aerial
        // button.
        switch (mapButtonData.default_properties.button_type)
        {
            case "aerial":
                mapButton = GenerateAerialMapButton(mapButtonData);
                break;

            case "flowsheet":
                mapButton = GenerateFlowsheetButton(mapButtonData);
                break;

            default:
                mapButton = GenerateAerialMapButton(mapButtonData);
                break;
        }

        mapButton.SetPosition();
        mapButton.SetParent(buttonsParent, false);

        return mapButton;
    }

    //Give new MapButtonCommonPropertiesData with overridden specificMapButtonProperties
    public MapButtonCommonPropertiesData OverriddeCommonMapButtonProperties(MapButtonCommonPropertiesData specificMapButtonProperties, MapButtonCommonPropertiesData generalMapButtonProperties)
    {
        // The merged copy starts from the general properties; colours and type that the button
        // leaves unset keep the general values, while is_hidable and button_press_movement are
        // always taken from the button.
        MapButtonCommonPropertiesData result = new MapButtonCommonPropertiesData(generalMapButtonProperties);

        if (specificMapButtonProperties != null)
        {
            result.default_colors = specificMapButtonProperties.default_colors ?? result.default_colors;
            result.marked_colors = specificMapButtonProperties.marked_colors ?? result.marked_colors;
            // For example, general type "flowsheet" and a button with no type give "flowsheet",
            // while a button typed "aerial" gives "aerial".
            result.button_type = specificMapButtonProperties.button_type ?? result.button_type;
            result.is_hidable = specificMapButtonProperties.is_hidable;
            result.button_press_movement = specificMapButtonProperties.button_press_movement;
        }

        return result;
    }

    private AppendingMapAreaButton GenerateAerialMapButton(AppendingAreaButtonData mapButtonData)
    {
        // Instantiated with no parent. CreateMapButton positions and parents it afterwards.
        GameObject mapModelButtonCanvasObject = MonoBehaviour.Instantiate(buttonOnMapPrefab);

        if (PlatformConfigurator.Instance.ISVR == false)
        {
            mapModelButtonCanvasObject.AddComponent<ButtonCursorChanger>();
        }

        AppendingMapAreaButton mapButtonObject = new AppendingMapAreaButton(mapButtonData, mapModelButtonCanvasObject.GetComponent<Button3D>());
        mapButtonObject.Initialize();

        return mapButtonObject;
    }

    //Instantate buttonOnFlowsheetPrefab and initialize AppendingFlowsheetAreaButton
    private AppendingFlowsheetAreaButton GenerateFlowsheetButton(AppendingAreaButtonData mapButtonData)
    {
        Camera eventCamera = PlatformConfigurator.Instance.ISVR ? GameObject.Find("VRCamera").GetComponent<Camera>() : GameObject.Find("NonVRCamera").GetComponent<Camera>();

        AppendingFlowsheetAreaButton flowsheetOnFlowsheetButton;

        GameObject flowsheetButtonInstance = MonoBehaviour.Instantiate(buttonOnFlowsheetPrefab);

        if (PlatformConfigurator.Instance.ISVR)
        {
            // The VR path uses the InteractionButton constructor, so no
            // FlowsheetButtonColorBehaviour is read.
            flowsheetOnFlowsheetButton = new AppendingFlowsheetAreaButton(mapButtonData, flowsheetButtonInstance.GetComponent<Leap.Unity.Interaction.InteractionButton>());
        }
        else
        {
            flowsheetButtonInstance.AddComponent<ButtonCursorChanger>();
            flowsheetOnFlowsheetButton = new AppendingFlowsheetAreaButton(mapButtonData, flowsheetButtonInstance.GetComponent<Button>());
        }
        
        // The sprite is looked up by the data's icon name and set before Initialize writes the
        // label.
        flowsheetOnFlowsheetButton.AddIcon(AssetController.Instance.GetSprite(mapButtonData.icon));
        flowsheetOnFlowsheetButton.Initialize();

        return flowsheetOnFlowsheetButton;
    }
}
