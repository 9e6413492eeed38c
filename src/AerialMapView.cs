/*
 * Keeps one map model under the serialized mapTransform and sets its local pose.
 * AddMapContentParent has to run first, because it creates the "Map Object" container that
 * AddMapModel instantiates the prefab into. The pose setters and AddInMapButtons all work on that
 * instantiated model. SetMapPosition and SetMapRotation write the model's local pose and also keep
 * the values in fields. AddInMapButtons gives the buttons that already sit in the model their
 * scene IDs, matching them to the data by position.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

public class AerialMapView : MonoBehaviour
{
    [SerializeField] private Transform mapTransform;

    private GameObject mapParent;
    private Transform mapModel;

    private Vector3 mapPosition;
    private Vector3 mapEulerRotation;

    public void AddMapContentParent()
    {
        mapParent = new GameObject { name = "Map Object" };
        // Passing false keeps the container's zero local pose, so it sits exactly at mapTransform
        // whatever that transform's world pose is.
        mapParent.transform.SetParent(mapTransform, false);
    }

    public void AddMapModel(string mapPrefabName)
    {
        // mapParent is null until AddMapContentParent has run, so calling this first fails on
        // mapParent.transform.
        GameObject mapModelObject = Instantiate(AssetController.Instance.GetPrefab(mapPrefabName), mapParent.transform, false);
        mapModel = mapModelObject.transform;
    }

    public void SetMapPosition(Vector3 position)
    {
        mapPosition = position;
        // Needs AddMapModel to have run. The value is local, so it is relative to the "Map Object"
        // container.
        mapModel.localPosition = position;
    }

    public void SetMapRotation(Vector3 eulerRotation)
    {
        mapEulerRotation = eulerRotation;
        mapModel.localRotation = Quaternion.Euler(eulerRotation);
    }

    private GameObject CreateMapButtonsParent()
    {
        return new GameObject("Buttons");
    }

    private void SetSceneIDToButton(MapButtonBehaviour mapButtonScript, string sceneName)
    {
        mapButtonScript.SetSceneID(sceneName);
    }

    private void SetSceneNameToButton(MapButtonBehaviour mapButtonScript, string sceneName)
    {
        mapButtonScript.SetSceneName(sceneName);
    }

    private void SetIconToButton(MapButtonBehaviour mapButtonScript, string icon)
    {
        // A null or empty icon name leaves whatever icon the button already shows.
        if (!string.IsNullOrEmpty(icon))
        {
            mapButtonScript.SetIcon(icon);
        }
    }

    private void AddCameraToMapButtonCanvas(MapButtonBehaviour mapButtonScript, Camera nonVRCamera)
    {
        mapButtonScript.AddNonVRCameraToCanvas(nonVRCamera);
    }

    private void ChangeToSemiTransparent(bool value)
    {
        StopAllCoroutines();
    }

    public void AddInMapButtons(InMapAreaButtonData[] mapButtonDataArray)
    {
        MapButtonBehaviour[] mapButtons = new MapButtonBehaviour[mapButtonDataArray.Length];
        Transform mapButtonsParent = mapModel.Find("in_map_area_buttons");
        for (int i = 0; i < mapButtonDataArray.Length; i++)
        {
            // Data entry i goes to child i of "in_map_area_buttons", so the child order must match
            // the data order, and there must be at least as many children as entries.
            MapButtonBehaviour mapButtonBehaviour = mapButtonsParent.GetChild(i).GetComponent<MapButtonBehaviour>();
            SetSceneIDToButton(mapButtonBehaviour, mapButtonDataArray[i].sceneID);
            mapButtons[i] = mapButtonBehaviour;
        }
    }

    public void SetActive(bool value)
    {
        gameObject.SetActive(value);
    }
}
