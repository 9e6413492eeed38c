using System;
using System.Collections.Generic;

using UnityEngine;

using Newtonsoft.Json;
using Leap.Unity;
using Leap.Unity.InteractionEngine;

/// <summary>
/// A class that describes a map
/// </summary>
public class Map : IMapSection
{
	/// <summary>
	/// Event to notify classes when this map is rotated
	/// </summary>
	public Action NotifyRotation;

	/// <summary>
	///Descriptive name of the map.
	/// </summary>
	public string Name { get; private set; }

	/// <summary>
	/// Order matches mapData.sections; UpdateSections and UpdateElementGroups index both arrays
	/// with the same i.
	/// </summary>
	public IMapSection[] MapSections { get; private set; }

	/// <summary>
	/// Contains the references for the element groups. Key is an id (name), value is the reference to the gameobject.
	/// </summary>
	public Dictionary<string, IMapElementGroup> ElementGroupDictionary { get; private set; }

    /// <summary>
	/// Contains the localposition for the element groups. Key is an id (name), value is the localposition of the element
	/// group.
	/// </summary>
	public Dictionary<string, Vector3> ElementGroupLocalPositionDictionary { get; private set; }

	/// <summary>
	/// The gameobject associated with the map in the scene - includes all of its children
	/// </summary>
	GameObject go = null;

	/// <summary>
	/// The gameobject that represents the map view. So the transform for the map, since if a map is set to be like a desktop frame that displays information, then we will need to scale the map.
	/// In such a case, displaying the map view without scaling will mean we have a very small UI which is unintended and undesired.
	/// Therefore we have a component that holds our scale.
	/// If we want to manipulate the map, we need to update the mapview, since the map scale is irrelevant unless its looking at the UI.
	/// </summary>
	GameObject mapView = null;

	/// <summary>
	/// The speed multiplier for the map movements
	/// </summary>
	float speedMultiplier;

	/// <summary>
	/// Represents the bounds of the model of the map. 
	/// </summary>
	Bounds bounds;

	public GameObject MapObject { get { return go; } }
	public Vector3 MapViewPosition { get { return mapView.transform.position; } }
	public MapPositioning MapOrientation { get; private set; }
	public bool HasOpened { get; set; }
	public bool IsActive { get { return mapView.gameObject.activeSelf; } set { mapView.gameObject.SetActive(value); } }
	MapData mapData;
	TogglingSelectionButtonStates togglingSelectionButtonStates;
	Plane mapPlane;

	float mapToCameraDistance = 0f;
	MapTransformComponent mapTransformComponent;

	public Map(MapData mapData, GameObject mapObject, 
		Dictionary<string, IMapElementGroup> elementGroupDictionary, IMapSection[] mapSections)
	{
		go = mapObject;
		// The map object must have a parent; that parent is the map view that alignment and
		// activation act on.
		mapView = mapObject.transform.parent.gameObject;
		Name = mapData.name;
		MapSections = mapSections;
		this.mapData = mapData;

		speedMultiplier = 1.0f;

		// If the map is of type Level, it should also be Level when in VR. 
		if (PlatformConfigurator.Instance.ISVR && GetMapType() == (int)MapType.Map)
		{
			MapOrientation = MapPositioning.Level;
		}
		else
		{
			MapOrientation = MapPositioning.Upright;
		}

		HasOpened = false;
		ElementGroupDictionary = elementGroupDictionary;
		ElementGroupLocalPositionDictionary = new Dictionary<string, Vector3>();
		// Must run after mapData is assigned, since it reads the map type.
		SetMapTransformComponent();
       
		SetMapPlane();
		RemoveCollidersIfVR();
		SetTogglingSelectionButtonStates(mapData);
		// Maps always start hidden; the map view, not the map object, is deactivated.
		IsActive = false;
	}

	private void RemoveCollidersIfVR()
	{
		if (PlatformConfigurator.Instance.ISVR)
			RemoveColliders();
	}

	public void RemoveColliders()
	{
		for (int i = 0; i < MapSections.Length; i++)
		{
			MapSections[i].RemoveColliders();
		}
	}

	private void SetMapPlane()
	{
		// The plane is taken from the map's current pose, so it is rebuilt before each distance
		// check.
		mapPlane = new Plane(go.transform.forward, go.transform.position);
	}

	/// <summary>
	/// Sets the initial map transformation properties according to the inspector configuration
	/// </summary>
	private void SetMapTransformComponent()
	{
		mapTransformComponent = new MapTransformComponent(go.transform);
		if (GetMapType() == (int)MapType.Map)
			mapTransformComponent.AddRotationNotification(() => NotifyRotation?.Invoke());
	}

    public MapCameraData GetMapCameraData()
    {
        return mapData.map_camera;
    }

    /// <summary>
    /// Allocate memory for toggling states of the map panel selection buttons and set the initial values.
    /// </summary>
    private void SetTogglingSelectionButtonStates(MapData mapData)
    {
        this.togglingSelectionButtonStates = new TogglingSelectionButtonStates(mapData.map_panel_selection_buttons);
    }

	public int GetMapType()
	{
		return mapData.type;
	}

	public string GetMapModel()
	{
		return mapData.model;
	}

	/// <summary>
	/// Sets the map's relationship with its element groups/maps in the scene
	/// </summary>
	public void SetObjectHierarchy()
	{
		SetElementHierarchy();
	}

	/// <summary>
	/// Sets the map's position to a new position in the scene
	/// </summary>
	/// <param name="position"></param>
	public void SetPosition(Vector3 position)
	{
		mapTransformComponent.SetPosition(position);
	}

	// Sets the map's rotation to a given value in the x, y, z axis, respectively
	public void SetRotation(Vector3 eulerRotation)
	{
		mapTransformComponent.SetRotation(eulerRotation);
	}

	public bool SectionIsActive(int sectionIndex)
    {
       return MapSections[sectionIndex].IsActive;
    }

	/// <summary>
	/// If the map is active, toggles it off. Otherwise, toggles it on.
	/// </summary>
	public void Toggle()
	{
		IsActive = !IsActive;
	}

	public void SetInitialPosition(Transform cameraTransform)
	{
		mapTransformComponent.SetInitialPosition(cameraTransform);
	}

	/// <summary>
	/// Moves the map views in x and y axis together.
	/// </summary>
	/// <param name="movementInput">Input given by the user.</param>
	public void MoveMapInXY(Vector2 movementInput, Vector3 cameraPosition)
	{
		mapTransformComponent.MoveMapInXY(movementInput * GetSpeedMultiplier(cameraPosition));
	}

	/// <summary>
	/// Moves the map views in x axis, and z axis.
	/// </summary>
	/// <param name="movementInput">Input given by the user.</param>
	public void MoveMapInXZ(Vector2 movementInput, Vector3 cameraPosition)
	{
		mapTransformComponent.MoveMapInXZ(movementInput * GetSpeedMultiplier(cameraPosition));
	}

	private float GetSpeedMultiplier(Vector3 cameraPosition)
	{
		SetMapPlane();
		// Speed scales with camera distance from the map plane: at 4 units input is multiplied by
		// 4, below 1 unit the base multiplier is used so close movement is not slowed further.
		mapToCameraDistance = Math.Abs(mapPlane.GetDistanceToPoint(cameraPosition));

		if (mapToCameraDistance < 1.0f)
			return speedMultiplier;
		else
			return speedMultiplier * mapToCameraDistance;
	}

	/// <summary>
	/// Rotates the map along 2 axes
	/// </summary>
	/// <param name="rotationInput"></param>
	public void RotateMap(Vector2 rotationInput, Vector3 rightAxis)
	{
		mapTransformComponent.RotateMap(rotationInput, rightAxis);
	}

	/// <summary>
	/// Rotates map around a chosen point
	/// </summary>
	/// <param name="rotationInput"></param>
	/// <param name="rightAxis"></param>
	/// <param name="rotationPoint"></param>
	public void RotateMap(Vector2 rotationInput, Vector3 rightAxis, Vector3 rotationPoint)
	{
		mapTransformComponent.RotateMap(rotationInput, rightAxis, rotationPoint);
	}

	/// <summary>
	/// Rotates the map by the mousewheel
	/// </summary>
	/// <param name="rotationInput"></param>
	/// <param name="rotationCentre"></param>
	public void RotateMapByWheel(float rotationInput, Vector3 rotationCentre)
	{
		mapTransformComponent.RotateMapByWheel(rotationInput, rotationCentre);
	}

	public void SetLevel(Transform cameraTransform)
	{
		MapOrientation = MapPositioning.Level;
		AlignMap(cameraTransform);
	}

	public void SetUpright(Transform cameraTransform)
	{
		MapOrientation = MapPositioning.Upright;
		AlignMap(cameraTransform);
	}

	public void PositionMap(Transform cameraTransform)
	{
		PositionMap(MapOrientation, cameraTransform);
	}

	private void PositionMap(MapPositioning mapOrientation, Transform cameraTransform)
	{
		mapTransformComponent.PositionMap(mapOrientation, cameraTransform);
	}

	/// <summary>
	/// Scales the map in the direction of the zoomCenter.
	/// </summary>
	/// <param name="zoomCenter">Position of the mouse pointer in the screen space.</param>
	/// <param name="scaleInput">Stroke length of mouse scroll wheel.</param>
	public void ScaleMap(Vector3 zoomCenter, float scaleInput)
	{
		mapTransformComponent.ScaleMap(zoomCenter, scaleInput);
	}

	/// <summary>
	/// Attaches the supplied new map model to currently used map and destroys the old model.
	/// </summary>
	/// <param name="newMapModel">GameObject of the new map model.</param>
	public void UpdateMapModel(GameObject newMapModel)
	{
		// The current model is assumed to be the first child of the map object.
		GameObject oldMapModel = go.transform.GetChild(0).gameObject;

		// Order matters: the new model is parented and placed first, sections and groups then
		// rebind to it, and the old model is destroyed last.
		ConnectNewMap(oldMapModel, newMapModel);
		UpdateSections(newMapModel);
		UpdateElementGroups(newMapModel);
		RemoveCollidersIfVR();
		DisconnectAndDestroyOldMap(oldMapModel);
	}

	/// <summary>
	/// Connects the new model of a map to how the old model was.
	/// </summary>
	/// <param name="oldMapModel">Old model of the current map.</param>
	/// <param name="newMapModel">New model of the same map.</param>
	private void ConnectNewMap(GameObject oldMapModel, GameObject newMapModel)
	{
		newMapModel.transform.SetParent(this.go.transform);
		newMapModel.transform.position = oldMapModel.transform.position;
		newMapModel.transform.rotation = oldMapModel.transform.rotation;
		newMapModel.transform.localScale = oldMapModel.transform.localScale;
	}

	/// <summary>
	/// Updates all types of element groups of the map.
	/// </summary>
	/// <param name="newMapModel">GameObject of the new map model.</param>
	private void UpdateElementGroups(GameObject newMapModel)
	{
		if (mapData.elements != null)
		{
			UpdateAppendingAreaButtons(newMapModel);
			UpdateInMapAreaButtons(newMapModel);
			UpdateExistingElementGroups(newMapModel);
		}

		// Assumes mapData.sections has at least as many entries as MapSections and every entry is
		// a MapSection.
		for (int i = 0; i < MapSections.Length; i++)
		{
			(MapSections[i] as MapSection).UpdateElementGroups(mapData.sections[i]);
		}
	}

	/// <summary>
	/// Attaches the old map model's appending area buttons directly to the map, keeping their local placement.
	/// </summary>
	/// <param name="newMapModel">GameObject of the new map model.</param>
	private void UpdateAppendingAreaButtons(GameObject newMapModel)
	{
		if (mapData.elements.appending_area_buttons != null)
		{
            // Child 0 is still the old model here, so its button list is lifted onto the map
            // object before the old model is destroyed.
            Transform buttonList = go.transform.GetChild(0).gameObject.transform.Find("appending_area_buttons");
            Vector3 localPos = buttonList.localPosition;
            Quaternion localRotation = buttonList.localRotation;
            Vector3 localScale = buttonList.localScale;

            // Parenting keeps world pose, then the saved local values are restored, so the list
            // keeps its old offsets relative to the map object.
            buttonList.SetParent(go.transform, true);
            buttonList.localPosition = localPos;
            buttonList.localRotation = localRotation;
            buttonList.localScale = localScale;
        }
	}

	private void UpdateInMapAreaButtons(GameObject newMapModel)
	{
		if (mapData.elements.in_map_area_buttons == null)
			return;
	}

	/// <summary>
    /// A Map can have professional defined a group of toggling elements which are not necessarily categorized as any other
    /// type of elements.
    /// </summary>
    /// <param name="newMapModel"></param>
	private void UpdateExistingElementGroups(GameObject newMapModel)
	{
		if (mapData.elements.toggling_elements != null)
		{
			for (int i = 0; i < mapData.elements.toggling_elements.Length; i++)
			{
				// Every toggling element name must already be a dictionary key and exist as a
				// direct child of the new model, or this throws.
				ElementGroupDictionary[mapData.elements.toggling_elements[i].name].ElementGroupGameObject =
					newMapModel.transform.Find(mapData.elements.toggling_elements[i].name).gameObject;
			}
		}
	}

	/// <summary>
	/// Updates all the MapSections.
	/// </summary>
	/// <param name="newMapModel">GameObject of the new map model.</param>
	public void UpdateSections(GameObject newMapModel)
	{
		for (int i = 0; i < MapSections.Length; i++)
		{
			// Each section id must be a direct child name of the new model.
			GameObject newSectionsGameObject = newMapModel.transform.Find(mapData.sections[i].id).gameObject;
			(MapSections[i] as MapSection).UpdateSections(
					newSectionsGameObject, 
					mapData.sections[i]);

			if (!PlatformConfigurator.Instance.ISVR)
				(MapSections[i] as MapSection).AddCollisionPlane(GameObject.CreatePrimitive(PrimitiveType.Quad).transform);
		}
	}

	/// <summary>
	/// Disconnects the old map from it's GameObject's parent and destroys it.
	/// </summary>
	/// <param name="oldMapModel">Old model of the current map.</param>
	private void DisconnectAndDestroyOldMap(GameObject oldMapModel)
	{
		oldMapModel.transform.parent = null;
		UnityEngine.Object.Destroy(oldMapModel);

	}

    /// <summary>
    /// Changes the sections of the map by supplied section array.
    /// We use it for loading posisitons of map elements.
    /// </summary>
    /// <param name="newMapSections">New map sections which will be assigned.</param>
	public void UpdateSections(IMapSection[] newMapSections)
    {
        // Entries must be the same objects or compatible, since each element is then told to
        // update from its own subsections.
        MapSections = newMapSections;
		for (int i = 0; i < newMapSections.Length; i++)
		{
			this.MapSections[i].UpdateSections(newMapSections[i].MapSections);
		}
	}

	/// <summary>
	/// Checks the activity to see if the given element group is active.
	/// </summary>
	/// <param name="elementGroupID">ID of the element group to find.</param>
	/// <returns></returns>
	public bool GroupIsActive(string elementGroupID)
	{
		return ElementGroupDictionary[elementGroupID].IsActive;
	}

	/// <summary>
	/// Calls instances to assemble the canvas and element group hierarchies.
	/// </summary>
	public void SetElementHierarchy()
	{
		Transform mapHierarchyTransform = go.transform.GetChild(0);

		foreach (var entry in ElementGroupDictionary)
		{
			// All element groups are moved under the map's first child so they follow the model's
			// transform.
			if (entry.Value.ElementGroupGameObject.transform.parent != mapHierarchyTransform)
			{
				entry.Value.ElementGroupGameObject.transform.SetParent(mapHierarchyTransform);
			}
		}

		if (MapSections != null)
		{
			for (int i = 0; i < MapSections.Length; i++)
			{
				MapSections[i].SetElementHierarchy();
			}
		}
	}

	/// <summary>
	/// Finds out the activity state of the given element group.
	/// </summary>
	/// <param name="elementGroupID"></param>
	/// <returns></returns>
	public bool GetElementGroupActivity(string elementGroupID)
	{
		bool elementGroupActive = false;
		if (ElementGroupDictionary.ContainsKey(elementGroupID))
		{
			elementGroupActive = ElementGroupDictionary[elementGroupID].IsActive;
		}
		else
		{
			// For ids not in this map's own dictionary, sections are searched and the first active
			// match ends the search.
			for (int i = 0; i < MapSections.Length; i++)
			{
				elementGroupActive = elementGroupActive || MapSections[i].GetElementGroupActivity(elementGroupID);
				if (elementGroupActive)
					break;
			}
		}

		return elementGroupActive;
	}

	public void SaveLocalPositionsOfTheElementGroups()
	{
		foreach (var entry in this.ElementGroupDictionary)
		{
			// Add throws on a second call with the same keys, so positions can only be saved once
			// per map.
			this.ElementGroupLocalPositionDictionary.Add(entry.Key, entry.Value.ElementGroupGameObject.transform.localPosition);
		}

		for (int i = 0; i < MapSections.Length; i++)
		{
			this.MapSections[i].SaveLocalPositionsOfTheElementGroups();
		}
	}

	public void LoadLocalPositionsOfTheElementGroups()
	{

		foreach (var entry in this.ElementGroupDictionary)
		{
			// Throws if positions were never saved or a group was added after saving.
			entry.Value.ElementGroupGameObject.transform.localPosition = this.ElementGroupLocalPositionDictionary[entry.Key];
		}

		for (int i = 0; i < MapSections.Length; i++)
        {
            this.MapSections[i].LoadLocalPositionsOfTheElementGroups();
		}
	}

	/// <summary>
	/// Aligns the map with the camera and the vertical/horizontal axis of the scene.
	/// </summary>
	public void AlignMap(Transform activeCameraTransform)
	{
		mapView.transform.position = activeCameraTransform.position;

		// Set the rotation of the map in the horizontal axis to 0, so that map will be aligned in the vertical axis.
		Vector3 tempEulerAngles = activeCameraTransform.eulerAngles;
		// Level tilts the view 90 degrees about x to lie flat; upright keeps x at 0. Roll is
		// always cleared, yaw follows the camera.
		tempEulerAngles.x = MapOrientation == MapPositioning.Level ? 90 : 0;
		tempEulerAngles.z = 0;

		mapView.transform.eulerAngles = tempEulerAngles;
	}

	public void MarkVisitedLocation(string newScene)
	{
		// Flat button groups are handled here; sections then handle buttons nested in them, so
		// both kinds are covered.
		if (ElementGroupDictionary.ContainsKey("appending_area_buttons"))
			(ElementGroupDictionary["appending_area_buttons"] as MapButtonGroup).MarkVisitedLocation(newScene);
		if (ElementGroupDictionary.ContainsKey("in_map_area_buttons"))
			(ElementGroupDictionary["in_map_area_buttons"] as MapButtonGroup).MarkVisitedLocation(newScene);

		// Old way, complex nested data
		for (int i = 0; i < MapSections.Length; i++)
		{
			MapSections[i].MarkVisitedLocation(newScene);
		}
	}

	public void BlinkCurrentLocation(string newScene)
	{
		if (ElementGroupDictionary.ContainsKey("appending_area_buttons"))
			(ElementGroupDictionary["appending_area_buttons"] as MapButtonGroup).BlinkCurrentLocation(newScene);
		if (ElementGroupDictionary.ContainsKey("in_map_area_buttons"))
			(ElementGroupDictionary["in_map_area_buttons"] as MapButtonGroup).BlinkCurrentLocation(newScene);

		// Old way, complex nested data
		for (int i = 0; i < MapSections.Length; i++)
		{
			MapSections[i].BlinkCurrentLocation(newScene);
		}
	}

	public void StopBlinking(string oldLocation)
	{
		if (ElementGroupDictionary.ContainsKey("appending_area_buttons"))
			(ElementGroupDictionary["appending_area_buttons"] as MapButtonGroup).StopBlinking(oldLocation);
		if (ElementGroupDictionary.ContainsKey("in_map_area_buttons"))
			(ElementGroupDictionary["in_map_area_buttons"] as MapButtonGroup).StopBlinking(oldLocation);

		// Old way, complex nested data
		for (int i = 0; i < MapSections.Length; i++)
		{
			MapSections[i].StopBlinking(oldLocation);
		}
	}

    public int GetSectionButtonCount()
    {
        return this.togglingSelectionButtonStates.GetSectionButtonCount();
    }

    public string GetSectionButtonName(int index)
    {
        return mapData.map_panel_selection_buttons.section_buttons[index].name;
    }

    public bool GetSectionButtonActive(int sectionButtonIndex)
    {
        return togglingSelectionButtonStates.GetSectionButtonState(sectionButtonIndex);
    }

    public void ToggleSectionsOfClickedButton(int sectionButtonIndex)
    {
        this.togglingSelectionButtonStates.ToggleButtonState(sectionButtonIndex);
        int[][] sectionsToToggle = this.togglingSelectionButtonStates.GetSectionsToToggle(sectionButtonIndex);

        for (int i = 0; i < sectionsToToggle.Length; i++)
        {
            ToggleSection(sectionsToToggle[i]);
        }
    }

    public void ToggleSection(int[] sectionIndexHierarchy, int index = 0)
    {
        // Walks the index path one level per call; the last index selects the section actually
        // toggled. [2,0] toggles subsection 0 of section 2.
        if (index < sectionIndexHierarchy.Length - 1)
        {
            MapSections[sectionIndexHierarchy[index]].ToggleSection(sectionIndexHierarchy, ++index);
        }
        else
        {
            MapSections[sectionIndexHierarchy[index]].Toggle();
        }
    }

	public int GetElementButtonCount()
	{
		return this.togglingSelectionButtonStates.GetElementButtonCount();
	}

	public string GetElementButtonName(int index)
	{
        return mapData.map_panel_selection_buttons.element_buttons[index].name;
	}

	public bool GetElementButtonActive(int elementButtonIndex)
    {
        return togglingSelectionButtonStates.GetElementButtonState(elementButtonIndex);
    }

	public void ToggleElementsOfClickedButton(int elementButtonIndex)
	{
		// The button state flips before its element groups are toggled.
		this.togglingSelectionButtonStates.ToggleElementButtonState(elementButtonIndex);
		var elementsToToggle = this.togglingSelectionButtonStates.GetElementsToToggle(elementButtonIndex);

		for (int i = 0; i < elementsToToggle.Length; i++)
		{
			ToggleElementGroup(elementsToToggle[i]);
		}
	}

	/// <summary>
	/// Finds the element group with the given ID that this map object contains and toggles it.
	/// </summary>
	/// <param name="elementGroupID">ID of the element group to find.</param>
	public void ToggleElementGroup(string elementGroupID)
	{
		// The group is toggled in this map and also in every section that holds the same id.
		if (ElementGroupDictionary != null && ElementGroupDictionary.ContainsKey(elementGroupID))
		{
			ElementGroupDictionary[elementGroupID].Toggle();
		}

		if (MapSections != null)
		{
			for (int i = 0; i < MapSections.Length; i++)
			{
				MapSections[i].ToggleElementGroup(elementGroupID);
			}
		}
	}

	public void CalculateBounds()
	{
		// Requires at least one section; bounds grow to enclose every section.
		this.bounds = MapSections[0].GetBounds();

		for (int i = 1; i < MapSections.Length; i++)
			this.bounds.Encapsulate(MapSections[i].GetBounds());
	}

	public Bounds GetBounds()
	{
		return bounds;
	}

    public void SetCameraVisibility(bool sectionIsVisible)
    {
        //Don't do anything here since it is a map
    }

    public bool GetCameraVisibility()
    {
        return true;
    }

    public void SetContainerPosition(Vector3 position)
    {
        mapTransformComponent.SetContainerPosition(position);
    }
}
