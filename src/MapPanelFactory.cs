using UnityEngine;



/// <summary>
/// Creates panel and menu sections for map
/// </summary>
public class MapPanelFactory
{
    private GameObject mapsMenuObject;

    /// <summary>
    /// Constructor that takes its owning GameObject.
    /// </summary>
    public MapPanelFactory(GameObject mapsMenuObject)
    {
        this.mapsMenuObject = mapsMenuObject;
    }

    /// <summary>
    /// Empty; calling it creates nothing.
    /// </summary>
    public void GenerateMapPanel(MapData[] mapData)
    {

    }

    /// <summary>
    /// Create maps menu depending on the maps given
    /// </summary>
    /// <param name="mapData"></param>
    private void CreateMapsMenu(MapData[] mapData)
    {

    }

}
