using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A node of a map's section tree; a Map is the root and MapSections are the nodes below it. Calls
/// that take a scene or group id pass down to the child sections as well.
/// </summary>
public interface IMapSection
{
    string Name { get; }
    IMapSection[] MapSections { get; }
    Dictionary<string, IMapElementGroup> ElementGroupDictionary { get; }
    bool IsActive { get; }

    void Toggle();
    void ToggleSection(int[] sectionIndexHierarchy, int index);
    void ToggleElementGroup(string elementGroupID);
    bool GetElementGroupActivity(string elementGroupID);
    void SetElementHierarchy();
    void RemoveColliders();
    void UpdateSections(IMapSection[] newMapSections);
    void SaveLocalPositionsOfTheElementGroups();
    void LoadLocalPositionsOfTheElementGroups();
    void MarkVisitedLocation(string newScene);
    void BlinkCurrentLocation(string newScene);
    void StopBlinking(string oldLocation);
    Bounds GetBounds();
}
