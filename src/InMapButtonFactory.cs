/*
 * Builds scene-changing map buttons from per-button data and shared properties. CreateMapButton
 * merges the shared and per-button properties into a fresh object, stores it back on the button
 * data, and passes the transform to GenerateFlowsheetButton. In VR that method first adds physics,
 * collider, Leap InteractionButton and glow components; in flat mode it reuses the existing UI
 * Button. The returned InFlowsheetAreaButton is already initialized.
 */
using Leap.Unity;
using Leap.Unity.Interaction;
using Leap.Unity.InteractionEngine;
using UnityEngine;
using UnityEngine.UI;

/*    This class is the only one which can serve all types of platforms. 
 *    Beside there is no other class would create a map button component or abstract-button object.
 */

public class InMapButtonFactory : IMapButtonFactory
{
    Material flowSheetButtonMaterial;

    public InMapButtonFactory()
    {
        LoadMaterial();
    }

    public void LoadMaterial()
    {
        this.flowSheetButtonMaterial = Resources.Load<Material>("Materials/flowsheetButtonMaterial");
    }

    public MapElement CreateMapButton(InMapAreaButtonData mapButtonData, MapButtonCommonPropertiesData propertiesData, Transform buttonObjecTransform)
    {
        if (!PlatformConfigurator.Instance.ISVR)
        {
            buttonObjecTransform.gameObject.AddComponent<ButtonCursorChanger>();
        }

        // Override the general properties created in constructor of the mapData with possible overriding in each button
        mapButtonData.default_properties = OverriddeCommonMapButtonProperties(mapButtonData.default_properties, propertiesData);

        // Every button_type value, including null or unknown ones, leads to the same flowsheet
        // button.
        switch (mapButtonData.default_properties.button_type)
        {
            case "aerial":
                return GenerateFlowsheetButton(mapButtonData, buttonObjecTransform);
            case "flowsheet":
                return GenerateFlowsheetButton(mapButtonData, buttonObjecTransform);
            default:
                return GenerateFlowsheetButton(mapButtonData, buttonObjecTransform);
        }
    }

    /*
     *  This function is here, since MBGC (MapButtonGroupController) does not have a common data properties object to hold information
     *  which is shared for all MapButton. This function is taking the properties defined in MBGC and overrides the button customized
     *  properties.
     */
    public MapButtonCommonPropertiesData OverriddeCommonMapButtonProperties(MapButtonCommonPropertiesData specificMapButtonProperties, MapButtonCommonPropertiesData generalMapButtonProperties)
    {
        // Starts from a copy of the general properties, so the shared object is never modified.
        // When per-button properties exist, colors and type replace the copy only when non-null.
        // is_hidable and button_press_movement always take the per-button value because they
        // cannot be null, so general is_hidable true with a per-button object left at false yields
        // false. A null general object throws in the copy constructor.
        MapButtonCommonPropertiesData overriddenCommonMapButtonProperties =
                                            new MapButtonCommonPropertiesData(generalMapButtonProperties);
        if (specificMapButtonProperties != null)
        {
            overriddenCommonMapButtonProperties.default_colors = specificMapButtonProperties.default_colors ?? overriddenCommonMapButtonProperties.default_colors;
            overriddenCommonMapButtonProperties.marked_colors = specificMapButtonProperties.marked_colors ?? overriddenCommonMapButtonProperties.marked_colors;
            overriddenCommonMapButtonProperties.button_type = specificMapButtonProperties.button_type ?? overriddenCommonMapButtonProperties.button_type;
            overriddenCommonMapButtonProperties.is_hidable = specificMapButtonProperties.is_hidable;
            overriddenCommonMapButtonProperties.button_press_movement = specificMapButtonProperties.button_press_movement;
        }
        return overriddenCommonMapButtonProperties;
    }

    private InFlowsheetAreaButton GenerateFlowsheetButton(InMapAreaButtonData mapButtonData, Transform buttonObjectTransform)
    {
        if (PlatformConfigurator.Instance.ISVR)
        {
            // GameObject.Find must locate this object or GetComponent throws before any button is
            // built.
            var camera = GameObject.Find("CenterEyeAnchor").GetComponent<Camera>();
            // AddVRComponents must run before this lookup, since it is what adds the
            // InteractionButton fetched next.
            AddVRComponents(buttonObjectTransform.gameObject);
            var buttonObject = buttonObjectTransform.GetComponent<InteractionButton>();
            
            InFlowsheetAreaButton inMapAreaButton = new InFlowsheetAreaButton(mapButtonData, buttonObject);
            inMapAreaButton.Initialize();
            return inMapAreaButton;
        }
        else
        {
            var camera = GameObject.Find("NonVRCamera").GetComponent<Camera>();

            // Flat mode expects a UI Button already on the transform.
            var buttonObject = buttonObjectTransform.GetComponent<Button>();
            InFlowsheetAreaButton inMapAreaButton = new InFlowsheetAreaButton(mapButtonData, buttonObject);

            inMapAreaButton.Initialize();
            return inMapAreaButton;
        }
    }

	private void AddVRComponents(GameObject buttonObject)
	{
        var rb = buttonObject.AddComponent<Rigidbody>();
        rb.useGravity = false;
        rb.freezeRotation = true;

        var boxCollider = buttonObject.AddComponent<BoxCollider>();
        Vector2 colliderSize = buttonObject.GetComponent<RectTransform>().rect.size;
        // The collider matches the RectTransform's rect shrunk by 0.01 in width and height with a
        // thin depth; for example, a 0.2 by 0.1 rect gives 0.19 by 0.09 by 0.001.
        boxCollider.size = new Vector3(colliderSize.x - 0.01f, colliderSize.y - 0.01f, 0.001f);
        
		var button = buttonObject.AddComponent<InteractionButton>();
        if (boxCollider != null)
        {
            // Removes the first child's BoxCollider so only the root's collider remains; Unity
            // carries out the destroy at the end of the frame.
            UnityEngine.Object.Destroy(buttonObject.transform.GetChild(0).GetComponent<BoxCollider>());
        }
        button.overrideInteractionLayer = true;
		button.overrideNoContactLayer = true;
		// NameToLayer returns -1 if no layer with that name is defined in the project.
		button.interactionLayer = LayerMask.NameToLayer("Interaction");
		button.noContactLayer = LayerMask.NameToLayer("No Contact");
		button.startingPositionMode = InteractionButton.StartingPositionMode.Relaxed;

		var glow = buttonObject.AddComponent<SimpleInteractionGlow>();
		// These teal glow colors are replaced when Initialize applies non-null default colors
		// through ChangeButtonColorScheme.
		glow.defaultColor = new Color(0.0f, 0.6f, 0.6f);
		glow.primaryHoverColor = new Color(0.0f, 0.8f, 0.8f);
		glow.pressedColor = new Color(0.0f, 1.0f, 1.0f);
		glow.usePrimaryHover = true;
		glow.useHover = false;
		glow.hoveringImage = buttonObject.transform.GetChild(0).GetComponentInChildren<Image>();
	}
}
