/*
 * Models one node in a tree of map sections: each wraps a scene GameObject, a dictionary of
 * element groups keyed by ID, and an array of child sections. Most public operations act on this
 * node's own groups and then recurse into every child, so one call on the root reaches the whole
 * tree. Renderers cached from the section's object feed the bounds, and those bounds place the
 * hidden collision plane. After construction, callers rebind objects and data through the
 * UpdateSections and UpdateElementGroups overloads, which walk child sections and section data
 * side by side by index.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapSection : IMapSection
{
	/// <summary>
	/// The section's root object; IsActive, reparenting, child lookups and the collision plane all
	/// work relative to it, and UpdateSections(GameObject, MapSectionData) can replace it.
	/// </summary>
	private GameObject go;
	private GameObject collisionPlane;
	private Dictionary<string, IMapElementGroup> groupsDictionary;

	private Bounds bounds;
	/// <summary>
	/// Filled only by GetRenderers, which the constructor calls only outside VR; the UpdateSections
	/// overloads call it again, and CalculateBounds needs it set.
	/// </summary>
	private Renderer[] renderers;

	private bool isVisibleToCamera;

	public string Name { get; private set; }
	public Dictionary<string, IMapElementGroup> ElementGroupDictionary { get; private set; }
	public IMapSection[] MapSections { get; private set; }
	public Dictionary<string, Vector3> ElementGroupLocalPositionDictionary { get; private set; }

	public bool IsActive
	{
		get { return go.activeSelf; }
		set { go.SetActive(value); }
	}

	/// <summary>
	/// In VR most colliders are destroyed at once; otherwise the renderers are cached so that
	/// bounds can be computed later.
	/// </summary>
	public MapSection(string sectionName, string id, GameObject sectionModel, Dictionary<string, IMapElementGroup> elementGroupDictionary, IMapSection[] mapSections)
    {
        Name = sectionName;
        go = sectionModel;
        MapSections = mapSections;
        ElementGroupDictionary = elementGroupDictionary;
        ElementGroupLocalPositionDictionary = new Dictionary<string, Vector3>();

        IsActive = true;  
        sectionModel.SetActive(IsActive);

        if (PlatformConfigurator.Instance.ISVR)
        {
            RemoveColliders();
        }
        else
        {
            GetRenderers();
        }
    }

	/// <summary>
	/// Keeps a collider only if its grandparent is named appending_area_buttons or its parent is
	/// named in_map_area_buttons, and destroys all others; both names are always read, so every
	/// collider under the section needs a parent and a grandparent.
	/// </summary>
	public void RemoveColliders()
	{
		Collider[] colliders = go.GetComponentsInChildren<Collider>();
		for (int i = 0; i < colliders.Length; i++)
		{
			Transform t = colliders[i].transform;
			if (!t.parent.parent.name.Equals("appending_area_buttons") && !t.parent.name.Equals("in_map_area_buttons"))
			{
				// Unity's Object.Destroy takes effect at the end of the frame, so the colliders
				// still exist for the rest of this frame.
				Object.Destroy(colliders[i]);
			}
		}
	}

	private void GetRenderers()
    {
        renderers = go.GetComponentsInChildren<Renderer>();
    }

    public void Toggle()
    {
        IsActive = !IsActive;
    }


    /// <summary>
    /// Flips rather than sets each matching group, so groups with this ID in different sections
    /// that start in different states stay different after the call.
    /// </summary>
    public void ToggleElementGroup(string elementGroupID)
    {
        if (ElementGroupDictionary.ContainsKey(elementGroupID))
        {
            ElementGroupDictionary[elementGroupID].Toggle();
        }

        // Recursion goes on whether or not this node had the ID, so every group with that ID
        // anywhere in the subtree is toggled.
        if (MapSections != null)
        {
            for (int i = 0; i < MapSections.Length; i++)
            {
                MapSections[i].ToggleElementGroup(elementGroupID);
            }
        }
    }

	/// <summary>
	/// Looks only in this node's dictionary and throws KeyNotFoundException for an unknown ID;
	/// GetElementGroupActivity searches the subtree instead.
	/// </summary>
	public bool GroupIsActive(string elementGroupID)
	{
		return ElementGroupDictionary[elementGroupID].IsActive;
	}

	public void SetElementHierarchy()
    {
        if (ElementGroupDictionary != null)
        {
            foreach (KeyValuePair<string, IMapElementGroup> keyValue in ElementGroupDictionary)
	        {
				//DEBUG
		        if (keyValue.Key.Equals("buttons"))
		        {
			        Vector3 debugLocalPosition = keyValue.Value.ElementGroupGameObject.transform.localPosition;
			        Vector3 debugPosition = keyValue.Value.ElementGroupGameObject.transform.position;
			        Debug.Log(go.name +
			        		  " buttons local position before parenting: (" + debugLocalPosition.x + ", " + debugLocalPosition.y + ", " + debugLocalPosition.z + ")");
			        Debug.Log(go.name + 
			                  " buttons position before parenting: (" + debugPosition.x + ", " + debugPosition.y + ", " + debugPosition.z + ")");
		        }

		        // Groups already parented here are skipped; the others keep their world position,
		        // so their local positions change to match the new parent.
		        if (keyValue.Value.ElementGroupGameObject.transform.parent != go.transform)
				{
					keyValue.Value.ElementGroupGameObject.transform.SetParent(go.transform, true);

					//DEBUG
					if (keyValue.Key.Equals("buttons"))
					{
						Vector3 debugLocalPosition = keyValue.Value.ElementGroupGameObject.transform.localPosition;
						Vector3 debugPosition = keyValue.Value.ElementGroupGameObject.transform.position;
						Debug.Log(go.name +
						          " buttons local position after parenting: (" + debugLocalPosition.x + ", " + debugLocalPosition.y + ", " + debugLocalPosition.z + ")");
						Debug.Log(go.name + 
						          " buttons position after parenting: (" + debugPosition.x + ", " + debugPosition.y + ", " + debugPosition.z + ")");
					}
				}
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
    /// Walks a path of child indices one level per call and toggles only the section at the end of
    /// the path. Example: path {2, 0} from index 0 goes to MapSections[2], which toggles its own
    /// MapSections[0]. The node it is called on is never toggled, and an empty path throws.
    /// </summary>
    public void ToggleSection(int[] sectionIndexHierarchy, int index)
    {
        if (index < sectionIndexHierarchy.Length - 1)
        {
            MapSections[sectionIndexHierarchy[index]].ToggleSection(sectionIndexHierarchy, index + 1);
        }
        else
        {
            MapSections[sectionIndexHierarchy[index]].Toggle();
        }
    }


    /// <summary>
    /// Each child must be a concrete MapSection, and mapSectionData.sections must line up with
    /// MapSections by index and be at least as long.
    /// </summary>
    public void UpdateElementGroups(MapSectionData mapSectionData)
    {
        UpdateButtonGroup(mapSectionData);

        //Update the element groups
        UpdateExistingElementGroups(mapSectionData);

        //Update the sections within the current section
        for (int i = 0; i < MapSections.Length; i++)
        {
            ((MapSection)MapSections[i]).UpdateElementGroups(mapSectionData.sections[i]);
        }
    }

    /// <summary>
    /// Reparents the appending_area_buttons group under this section while keeping its local
    /// position, rotation and scale, so it takes the same pose relative to the new parent instead
    /// of keeping its world pose.
    /// </summary>
    private void UpdateButtonGroup(MapSectionData mapSectionData)
	{
        if (ElementGroupDictionary != null && ElementGroupDictionary.ContainsKey("appending_area_buttons"))
        {
            Transform buttonsTransform = ElementGroupDictionary["appending_area_buttons"].ElementGroupGameObject.transform;
            Vector3 buttonsLocalPosition = buttonsTransform.localPosition;
            Quaternion buttonsRotation = buttonsTransform.localRotation;
            Vector3 buttonsScale = buttonsTransform.localScale;

            buttonsTransform.SetParent(go.transform, true);

            buttonsTransform.localPosition = buttonsLocalPosition;
            buttonsTransform.localRotation = buttonsRotation;
            buttonsTransform.localScale = buttonsScale;
        }
    }

	/// <summary>
	/// Points each listed toggling element's group at the direct child of the section object that
	/// has the same name; the dictionary must already hold that name and the child must exist, or
	/// the lookup throws.
	/// </summary>
	private void UpdateExistingElementGroups(MapSectionData mapSectionData)
	{
		if (mapSectionData.elements != null && mapSectionData.elements.toggling_elements != null)
		{
			for (int i = 0; i < mapSectionData.elements.toggling_elements.Length; i++)
			{
				ElementGroupDictionary[mapSectionData.elements.toggling_elements[i].name].ElementGroupGameObject = go.transform.Find(mapSectionData.elements.toggling_elements[i].name).gameObject;
			}
		}
	}

    /// <summary>
    /// Each child is then given its own current MapSections, so the recursion mainly refreshes
    /// cached renderers down the tree.
    /// </summary>
    public void UpdateSections(IMapSection[] newMapSections)
    {
        MapSections = newMapSections;

        // Grab the render components for the new map, because they are different (unique) from the old ones but the same as the table_element
        GetRenderers();

        for (int i = 0; i < newMapSections.Length; i++)
        {
            MapSections[i].UpdateSections(newMapSections[i].MapSections);
        }
    }

    /// <summary>
    /// A match in this node's dictionary decides the answer without checking children; otherwise
    /// children are searched depth first and the search stops at the first active group. Returns
    /// false if no group with the ID is found.
    /// </summary>
    public bool GetElementGroupActivity(string elementGroupID)
    {
        bool result = false;
        if (ElementGroupDictionary.ContainsKey(elementGroupID))
        {
            result = result || ElementGroupDictionary[elementGroupID].IsActive;
        }
        else
        {
            if (MapSections != null)
            {
                for (int i = 0; i < MapSections.Length; i++)
                {
                    result = result || MapSections[i].GetElementGroupActivity(elementGroupID);
                    if (result) break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// The quad is renamed to the name CalculateBounds skips, so it does not stretch the bounds if
    /// renderers are cached again. Its renderer is hidden, so it stays invisible while its collider
    /// can still be hit.
    /// </summary>
    public void AddCollisionPlane(Transform quadTransform)
    {
        collisionPlane = quadTransform.gameObject;
        collisionPlane.name = "Collision Plane";

        collisionPlane.GetComponent<Renderer>().enabled = false;
        // Scale is set under the quad's old parent, and SetParent with worldPositionStays keeps
        // the resulting world size.
        quadTransform.localScale = 50f * Vector3.one;
        quadTransform.SetParent(go.transform, true);
        // Placed at the bounds centre of the cached renderers, which the quad was not part of when
        // they were cached.
        quadTransform.position = FindSectionCentre();
    }

    private Vector3 FindSectionCentre()
    {
        CalculateBounds();
        return bounds.center;
    }

    /// <summary>
    /// Dictionary.Add throws on a key that is already saved, so a second save on the same section
    /// throws unless the saved positions are cleared first.
    /// </summary>
    public void SaveLocalPositionsOfTheElementGroups()
    {
        foreach (KeyValuePair<string, IMapElementGroup> keyValuePair in ElementGroupDictionary)
        {
            ElementGroupLocalPositionDictionary.Add(keyValuePair.Key, keyValuePair.Value.ElementGroupGameObject.transform.localPosition);
        }

        for (int i = 0; i < MapSections.Length; i++)
        {
            MapSections[i].SaveLocalPositionsOfTheElementGroups();
        }
    }

    /// <summary>
    /// Every group key must have been saved before, or the lookup throws KeyNotFoundException.
    /// </summary>
    public void LoadLocalPositionsOfTheElementGroups()
    {
        foreach (KeyValuePair<string, IMapElementGroup> keyValuePair in ElementGroupDictionary)
        {
            keyValuePair.Value.ElementGroupGameObject.transform.localPosition = ElementGroupLocalPositionDictionary[keyValuePair.Key];
        }

        for (int i = 0; i < MapSections.Length; i++)
        {
            MapSections[i].LoadLocalPositionsOfTheElementGroups();
        }
    }


    /// <summary>
    /// Children are matched by index with sectionData.sections and looked up by each child data's
    /// id among the new object's direct children.
    /// </summary>
    public void UpdateSections(GameObject sectionObject, MapSectionData sectionData)
    {
        go = sectionObject;
        GetRenderers();

        // Update sections recursively
        for (int i = 0; i < MapSections.Length; i++)
        {
            GameObject sectionGO = sectionObject.transform.Find(sectionData.sections[i].id).gameObject;
            ((MapSection)MapSections[i]).UpdateSections(sectionGO, sectionData.sections[i]);
        }
    }

    // ----------- Location Handling

    public void MarkVisitedLocation(string newScene)
    {
        // Only the two named button groups are forwarded to, and each is cast to MapButtonGroup,
        // so groups stored under those keys must be of that type.
        if (ElementGroupDictionary.ContainsKey("appending_area_buttons"))
        {
            ((MapButtonGroup)ElementGroupDictionary["appending_area_buttons"]).MarkVisitedLocation(newScene);
        }
        if (ElementGroupDictionary.ContainsKey("in_map_area_buttons"))
        {
	        ((MapButtonGroup)ElementGroupDictionary["in_map_area_buttons"]).MarkVisitedLocation(newScene);
        }

        for (int i = 0; i < MapSections.Length; i++)
        {
            MapSections[i].MarkVisitedLocation(newScene);
        }
    }

    public void BlinkCurrentLocation(string newScene)
    {
	    if (ElementGroupDictionary.ContainsKey("appending_area_buttons"))
	    {
		    ((MapButtonGroup)ElementGroupDictionary["appending_area_buttons"]).BlinkCurrentLocation(newScene);
	    }
	    if (ElementGroupDictionary.ContainsKey("in_map_area_buttons"))
	    {
		    ((MapButtonGroup)ElementGroupDictionary["in_map_area_buttons"]).BlinkCurrentLocation(newScene);
	    }

        for (int i = 0; i < MapSections.Length; i++)
        {
            MapSections[i].BlinkCurrentLocation(newScene);
        }
    }

    public void StopBlinking(string oldLocation)
    {
	    if (ElementGroupDictionary.ContainsKey("appending_area_buttons"))
	    {
		    ((MapButtonGroup)ElementGroupDictionary["appending_area_buttons"]).StopBlinking(oldLocation);
	    }
	    if (ElementGroupDictionary.ContainsKey("in_map_area_buttons"))
	    {
		    ((MapButtonGroup)ElementGroupDictionary["in_map_area_buttons"]).StopBlinking(oldLocation);
	    }

        for (int i = 0; i < MapSections.Length; i++)
        {
            MapSections[i].StopBlinking(oldLocation);
        }
    }

    /// <summary>
    /// Starts from the first renderer's bounds and grows to include every later renderer not named
    /// "Collision Plane". With no renderers the previous bounds are kept, which is the default
    /// zero-size box before the first calculation.
    /// </summary>
    public void CalculateBounds()
    {
        if (renderers.Length != 0)
        {
            bounds = renderers[0].bounds;

            for (int i = 1; i < renderers.Length; i++)
            {
                if (!string.Equals(renderers[i].name, "Collision Plane"))
                {
                    bounds.Encapsulate(renderers[i].bounds);
                }
            }
        }
    }

    /// <summary>
    /// Recomputes on every call, so the result follows renderers that moved since the last call.
    /// </summary>
    public Bounds GetBounds()
    {
        CalculateBounds();
        return bounds;
    }

    /// <summary>
    /// Needs AddCollisionPlane to have run first, because the collision plane is switched on or off
    /// along with the flag.
    /// </summary>
    public void SetCameraVisibility(bool sectionIsVisible)
    {
        isVisibleToCamera = sectionIsVisible;
        SetCollisionPlaneActive(sectionIsVisible);
    }

    private void SetCollisionPlaneActive(bool sectionIsVisible)
    {
        collisionPlane.SetActive(sectionIsVisible);
    }

    public bool GetCameraVisibility()
    {
        return isVisibleToCamera;
    }
}
