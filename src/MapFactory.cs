/*
 * Builds Map objects from MapData at runtime. For each map it instantiates a view object and the
 * model prefab, and wraps the model in a container under the view. It then builds nested sections
 * and element groups from child objects found by name, constructs the Map, and sets its position,
 * rotation and hierarchy. The VR flag decides which prefabs load, whether the view keeps its
 * BoxCollider, and whether sections get collision quads. The constructor loads prefabs and finds
 * MapsParent, so PlatformConfigurator and that tagged object must exist first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class MapFactory
{
    private GameObject aerialMapViewPrefab;
    private GameObject buttonOnMapPrefab;
    private GameObject buttonOnFlowsheetPrefab;
    private GameObject animatedMapArrowPrefab;
    private AppendingMapButtonFactory appendingMapButtonFactory;
    private InMapButtonFactory inMapButtonFactory;
    private GameObject mapsParent;
    private Map[] maps;
    private Camera eventCameraForButtons;

    public MapFactory(Camera eventCameraForButtons = null)
    {
        this.eventCameraForButtons = eventCameraForButtons;
        appendingMapButtonFactory = new AppendingMapButtonFactory();
        inMapButtonFactory = new InMapButtonFactory();
        LoadPrefabs();
        CreateMapParent();
    }

    private void LoadPrefabs()
    {
        aerialMapViewPrefab = Resources.Load<GameObject>("MapView");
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
        animatedMapArrowPrefab = Resources.Load<GameObject>("Prefabs/AnimatedMapArrow");
    }

    private void CreateMapParent()
    {
        // FindGameObjectWithTag returns null when no object has the tag, and CreateMap would then
        // fail when it parents the view.
        mapsParent = GameObject.FindGameObjectWithTag("MapsParent");
    }

    public List<List<Map>> GenerateMaps(MapData[] mapData, Camera nonVRCamera, Camera VRCamera)
    {
        maps = new Map[mapData.Length];
        for (int i = 0; i < mapData.Length; i++)
        {
            maps[i] = CreateMap(mapData[i], nonVRCamera, VRCamera);
            if (PlatformConfigurator.Instance.ISVR)
            {
                // In VR each map is placed relative to the VR camera right after it is built,
                // before grouping.
                maps[i].SetInitialPosition(VRCamera.transform);
            }
        }
        return GenerateMapsByType(maps);
    }

    private List<List<Map>> GenerateMapsByType(Map[] maps)
    {
        // GetMapType is used as a list index, so only types 0 and 1 fit and any other value
        // throws. Maps of types 1, 0, 1 end up as [[second], [first, third]].
        List<List<Map>> sortedMaps = new List<List<Map>>() { new List<Map>(), new List<Map>() };
        for (int i = 0; i < maps.Length; i++)
        {
            sortedMaps[maps[i].GetMapType()].Add(maps[i]);
        }
        return sortedMaps;
    }

    public Map CreateMap(MapData mapData, Camera nonVRCamera, Camera VRCamera)
    {
        const int flowsheetMapType = 1;
        string mapName = mapData.name;
        GameObject aerialMapViewObject = Object.Instantiate(aerialMapViewPrefab, Vector3.zero, Quaternion.identity);

        if (PlatformConfigurator.Instance.ISVR)
        {
            // Object.Destroy is deferred to the end of the frame, so the collider is still present
            // while the rest of this method runs.
            Object.Destroy(aerialMapViewObject.GetComponent<BoxCollider>());
        }

        GameObject mapModelObject = GetMapInstance(mapData);

        // A flowsheet map (type 1) must carry a Canvas on its model. Its event camera follows the
        // platform, and it draws at order 1 in the Default layer.
        if (mapData.type == flowsheetMapType)
        {
            Canvas canvas = mapModelObject.GetComponent<Canvas>();
            canvas.worldCamera = PlatformConfigurator.Instance.ISVR ? VRCamera : nonVRCamera;
            canvas.sortingLayerName = "Default";
            canvas.sortingOrder = 1;
        }

        // Sections and element groups are found inside the model after it has moved under the
        // container. The view is attached to MapsParent and hidden only once the Map exists.
        GameObject mapObject = CreateMapObject(mapModelObject.transform, aerialMapViewObject.transform);
        IMapSection[] mapSections = CreateMapSections(mapData.sections, mapModelObject);
        Dictionary<string, IMapElementGroup> mapElementGroups = CreateMapElementGroups(mapData.elements, mapModelObject);
        Map map = new Map(mapData, mapObject, mapElementGroups, mapSections);
        // With worldPositionStays false the view keeps its zero local pose, so it sits at
        // MapsParent's origin.
        aerialMapViewObject.transform.SetParent(mapsParent.transform, false);
        aerialMapViewObject.SetActive(false);
        OrganizeMap(map, mapData);
        return map;
    }

    private void OrganizeMap(Map map, MapData mapData)
    {
        // Every MapData needs default_properties, because position and rotation are read from it
        // without a check.
        map.SetPosition(mapData.default_properties.position);
        map.SetRotation(mapData.default_properties.eulerRotation);
        map.SetElementHierarchy();
    }

    private GameObject CreateMapObject(Transform mapModelObjectTransform, Transform aerialMapViewTransform)
    {
        GameObject mapObject = new GameObject("MapContainer");
        // The model keeps its world pose when moved into the new container, while the container
        // keeps its identity local transform under the view.
        mapModelObjectTransform.SetParent(mapObject.transform, true);
        mapObject.transform.SetParent(aerialMapViewTransform.transform, false);
        mapObject.AddComponent<HangingObjectMovementBehaviour>();
        mapObject.AddComponent<HangingObjectRotationBehaviour>();
        return mapObject;
    }

    private GameObject GetMapInstance(MapData mapData)
    {
        GameObject prefab;
        // The model name takes precedence; the map's own name is the prefab key only when no model
        // is given.
        if (mapData.model != null)
        {
            prefab = AssetController.Instance.GetPrefab(mapData.model);
        }
        else
        {
            prefab = AssetController.Instance.GetPrefab(mapData.name);
        }
        return Object.Instantiate(prefab);
    }

    /// <summary>
    /// A new instance of the map's model prefab, such as one an update bundle has replaced.
    /// </summary>
    public GameObject GetMapInstance(Map map)
    {
        return Object.Instantiate(AssetController.Instance.GetPrefab(map.GetMapModel() != null ? map.GetMapModel() : map.Name));
    }

    private void AddAerialMapViewParamenters(AerialMapView aerialMapView, MapData mapData, Camera nonVRCamera, Camera vRCamera)
    {
    }

    public IMapSection[] CreateMapSections(MapSectionData[] sections, GameObject mapModel)
    {
        // Each section's sub-sections are built with the section object as their root. A null list
        // yields an empty array, which ends the recursion.
        if (sections != null)
        {
            MapSection[] mapSections = new MapSection[sections.Length];
            for (int i = 0; i < mapSections.Length; i++)
            {
                // Transform.Find searches direct children unless the id holds a slash-separated
                // path. A missing child returns null, and the .gameObject access then throws.
                GameObject sectionObject = GetMapSection(sections[i].id, mapModel);
                Dictionary<string, IMapElementGroup> mapElementGroups = CreateMapElementGroups(sections[i].elements, sectionObject);
                mapSections[i] = new MapSection(sections[i].name, sections[i].id, sectionObject, mapElementGroups, CreateMapSections(sections[i].sections, sectionObject));

                if (!PlatformConfigurator.Instance.ISVR)
                {
                    // Outside VR each section gets a fresh quad primitive as its collision plane,
                    // which Unity creates with a MeshCollider.
                    mapSections[i].AddCollisionPlane(GameObject.CreatePrimitive(PrimitiveType.Quad).transform);
                }
            }
            return mapSections;
        }
        return new MapSection[0];
    }

    private GameObject GetMapSection(string sectionName, GameObject mapModel)
    {
        return mapModel.transform.Find(sectionName).gameObject;
    }

    private void AddMeshColliderToChildObjects(GameObject sectionObject)
    {
        Renderer[] meshRenderers = sectionObject.GetComponentsInChildren<Renderer>();
        foreach (var meshRenderer in meshRenderers)
        {
            meshRenderer.gameObject.AddComponent<MeshCollider>();
        }
    }

    private Dictionary<string, IMapElementGroup> CreateMapElementGroups(MapElementsData elements, GameObject mapSectionObject)
    {
        // Keys are the two fixed button group names plus each toggling group's name.
        // Dictionary.Add throws on a repeat, so a toggling group named like a button group, or two
        // with one name, stop the build.
        Dictionary<string, IMapElementGroup> mapElementDictionary = new Dictionary<string, IMapElementGroup>();
        if (elements != null)
        {
            AddAppendingAreaButtons(mapElementDictionary, elements.appending_area_buttons, eventCameraForButtons);
            AddInMapAreaButtons(mapElementDictionary, elements.in_map_area_buttons, mapSectionObject, eventCameraForButtons);
            AddTogglingElementGroups(mapElementDictionary, elements.toggling_elements, mapSectionObject);
        }
        return mapElementDictionary;
    }

    private void AddAppendingAreaButtons(Dictionary<string, IMapElementGroup> mapElementDictionary, AppendingAreaButtonCollectionData appending_area_buttons, Camera eventCameraForButtons)
    {
        if (appending_area_buttons != null)
        {
            // A new holder object is made for these buttons and destroyed again if none were
            // created, unlike the in-map holder, which already exists in the model.
            GameObject mapElementGroupGameObject = new GameObject("appending_area_buttons");
            MapElement[] appendingAreaButtons = CreateAppendingAreaButtons(appending_area_buttons, mapElementGroupGameObject.transform, eventCameraForButtons);
            bool AreAppendingAreaButtonsCreated = appendingAreaButtons.Length == 0 ? false : true;
            if (AreAppendingAreaButtonsCreated)
            {
                // default_properties must be set whenever the collection is non-empty, because its
                // is_hidable flag is read here.
                mapElementDictionary.Add("appending_area_buttons", new MapButtonGroup("appending_area_buttons", mapElementGroupGameObject, appendingAreaButtons, appending_area_buttons.default_properties.is_hidable));
            }
            else
            {
                Object.Destroy(mapElementGroupGameObject);
            }
        }
    }

    private void AddInMapAreaButtons(Dictionary<string, IMapElementGroup> mapElementDictionary, InMapAreaButtonCollectionData in_map_area_buttons, GameObject mapSectionObject, Camera eventCameraForButtons)
    {
        if (in_map_area_buttons != null)
        {
            // The child named in_map_area_buttons must exist in the section's model. It becomes
            // the group object and is left in place when no buttons are created.
            Transform mapElementGroupTransform = mapSectionObject.transform.Find("in_map_area_buttons");
            MapElement[] inMapAreaButtons = CreateInMapAreaButtons(in_map_area_buttons, mapElementGroupTransform, eventCameraForButtons);
            bool AreInMapAreaButtonsCreated = inMapAreaButtons.Length == 0 ? false : true;
            if (AreInMapAreaButtonsCreated)
            {
                mapElementDictionary.Add("in_map_area_buttons", new MapButtonGroup("in_map_area_buttons", mapElementGroupTransform.gameObject, inMapAreaButtons, in_map_area_buttons.default_properties.is_hidable));
            }
        }
    }

    private void AddTogglingElementGroups(Dictionary<string, IMapElementGroup> mapElementDictionary, TogglingInMapElementsData[] toggling_elements, GameObject mapSectionObject)
    {
        IMapElementGroup[] toggablingElementGroups = CreateTogglingMapElementGroups(toggling_elements, mapSectionObject);
        for (int i = 0; i < toggablingElementGroups.Length; i++)
        {
            mapElementDictionary.Add(toggablingElementGroups[i].GetGroupName(), toggablingElementGroups[i]);
        }
    }

    private MapElement[] CreateAppendingAreaButtons(AppendingAreaButtonCollectionData mapButtonCollectionData, Transform buttonsParent, Camera eventCamera)
    {
        if (mapButtonCollectionData != null)
        {
            MapElement[] mapButtons = new MapElement[mapButtonCollectionData.collection.Length];
            for (int i = 0; i < mapButtons.Length; i++)
            {
                // Each button is built from its own entry plus the collection's shared
                // default_properties, and placed under buttonsParent.
                mapButtons[i] = appendingMapButtonFactory.CreateMapButton(mapButtonCollectionData.collection[i], mapButtonCollectionData.default_properties, buttonsParent);
            }
            return mapButtons;
        }
        return new MapElement[0];
    }

    private MapElement[] CreateInMapAreaButtons(InMapAreaButtonCollectionData mapButtonCollectionData, Transform buttonsParent, Camera eventCamera)
    {
        if (mapButtonCollectionData != null)
        {
            MapElement[] mapButtons = new MapElement[mapButtonCollectionData.collection.Length];
            for (int i = 0; i < mapButtons.Length; i++)
            {
                // Entries pair with the holder's children by index, so entry i configures child i.
                // The holder needs at least as many children as entries, or GetChild throws.
                mapButtons[i] = inMapButtonFactory.CreateMapButton(mapButtonCollectionData.collection[i], mapButtonCollectionData.default_properties, buttonsParent.GetChild(i));
            }
            return mapButtons;
        }
        return new MapElement[0];
    }

    private MapConnector[] CreateMapConnectors(MapConnectorCollectionData mapConnectorCollectionData, Transform connectorsParent)
    {
        if (mapConnectorCollectionData != null)
        {
            MapConnector[] mapConnectors = new MapConnector[mapConnectorCollectionData.collection.Length];

            for (int i = 0; i < mapConnectors.Length; i++)
            {
                GameObject mapConnectorObject = Object.Instantiate(animatedMapArrowPrefab);
                mapConnectors[i] = new MapConnector(mapConnectorCollectionData.collection[i], mapConnectorObject);
                mapConnectors[i].Initialize();
                mapConnectors[i].SetPosition();
                mapConnectors[i].SetRotation();
                mapConnectors[i].SetScale();
                // Parenting comes after SetPosition and keeps local values, so the data position
                // becomes a local offset under connectorsParent; rotation and scale were already
                // local.
                mapConnectorObject.transform.SetParent(connectorsParent, false);
            }
            return mapConnectors;
        }
        return new MapConnector[0];
    }

    private IMapElementGroup[] CreateTogglingMapElementGroups(TogglingInMapElementsData[] elements_on_map, GameObject mapSectionObject)
    {
        if (elements_on_map != null)
        {
            MapElementGroup[] toggleableElementGroups = new MapElementGroup[elements_on_map.Length];
            for (int i = 0; i < elements_on_map.Length; i++)
            {
                string name = elements_on_map[i].name;
                // Each toggling group's object is the section child with the entry's name. The
                // group has no element list, is always hidable, and its constructor switches that
                // child on.
                toggleableElementGroups[i] = new MapElementGroup(name, mapSectionObject.transform.Find(name).gameObject, null, true);
            }

            return toggleableElementGroups;
        }

        return new MapElementGroup[0];
    }
}
