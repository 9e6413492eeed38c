/*
 * Loads the section selection toggle prefab from Resources when constructed and keeps it in a
 * field.
 */
using UnityEngine;


public class MapUIFactory
{
    MapSelectionButton[] mapSelectionButtons;

    GameObject selectionButtonPrefab;
    public MapUIFactory()
    {
        LoadMapUIDivisionPrefabs();
    }

    private void LoadMapUIDivisionPrefabs()
    {
        selectionButtonPrefab = Resources.Load<GameObject>("Prefabs/SectionSelectionToggle");
    }
}
