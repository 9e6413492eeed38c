using UnityEngine;

/// <summary>
/// A named group of map elements shown and hidden together through one parent object.
/// </summary>
public interface IMapElementGroup
{
    GameObject ElementGroupGameObject { get; set; }
    bool IsActive { get; }
    bool IsHidable { get; }

    string GetGroupName();
    void Toggle();
}
