/*
 * Groups map elements under one GameObject whose own active flag is the group's visibility. The
 * constructor switches it on and Toggle flips it. elements may be null, as for the toggling groups
 * MapFactory builds.
 */
using UnityEngine;

public class MapElementGroup : IMapElementGroup
{
    protected MapElement[] elements;
    private string groupName;
    public GameObject ElementGroupGameObject { get; set; }

    public bool IsActive
    {
        get
        {
            return ElementGroupGameObject.activeSelf;
        }
        set
        {
            ElementGroupGameObject.SetActive(value);
        }
    }

    public bool IsHidable { get; set; }

    public MapElementGroup(string groupName, GameObject elementGroupGameObject, MapElement[] elements, bool isHidable)
    {
        this.groupName = groupName;
        this.elements = elements;
        this.ElementGroupGameObject = elementGroupGameObject;
        IsHidable = isHidable;
        IsActive = true;
    }

    public string GetGroupName()
    {
        return groupName;
    }

    public void Toggle()
    {
        IsActive = !IsActive;
    }
}
