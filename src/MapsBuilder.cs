using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// This script is responsible for creating map objects.
/// </summary>
public class MapsBuilder : MonoBehaviour
{

    /// <summary>
    /// Prefabs for objects that form the map.
    /// </summary>
    [SerializeField]
    private GameObject mapViewPrefab;
    [SerializeField]
    private GameObject mapButtonPrefab;

    /// <summary>
    /// Root transform of the map.
    /// </summary>
    private Transform mapsTransform;


    /// <summary>
    /// An array that holds information corresponding to the data the server sends for the map
    /// </summary>
    private MapData[] mapData;

    /// <summary>
    /// An array that holds the instantiated map prefab objects
    /// </summary>
    private GameObject[] mapObjects;

    /// <summary>
    /// Dictionary of all active maps and their gameobjects
    /// </summary>
    private Dictionary<string, GameObject> mapDictionary;


    private void Awake()
    {
        Initialize();
    }

    private void Initialize()
    {
        mapsTransform = transform;
    }

    public void BuildMaps()
    {
        // Order matters: mapData must be filled before InitializeMapObjects reads its length.
        GetMapInfo();
        InitializeMapObjects();
        AddMaps();
    }

    /// <summary>
    /// This method is legacy. The role of getting the map info is moved to different scripts.
    /// </summary>
    private void GetMapInfo()
    {
       
    }

    /// <summary>
    /// This method initializes the expected number of map objects and the dictionary that holds them.
    /// </summary>
    private void InitializeMapObjects()
    {
        // mapData is never assigned in this class, so this step needs it set elsewhere first.
        mapObjects = new GameObject[mapData.Length];
        mapDictionary = new Dictionary<string, GameObject>();
    }

    /// <summary>
    /// This method goes through the map data.
    /// </summary>
    private void AddMaps()
    {
        for (int i = 0; i < mapData.Length; i++)
        {

        }
    }

    public void UpdateMaps()
    {
        
    }
}
