/*
 * Builds every component of a panel page from its collection data and groups the results into six
 * fixed lists. A concrete factory loads the prefabs and turns each data item into a component
 * object. This base walks each type's config and passes every item, with that type's default
 * properties and a type tag, to CreateComponent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class PanelPageComponentFactory
{


    protected GameObject panelPageButtonPrefab;
    protected GameObject panelPagePDFPrefab;
    protected GameObject panelPageVideoPrefab;
    protected GameObject panelPageBulletPrefab;
    protected GameObject panelPageTextPrefab;
    protected GameObject panelPageImagePrefab;


    public PanelPageComponentFactory()
    {
        // LoadPrefabs runs in the base constructor, before a subclass constructor body, so an
        // override cannot rely on fields that body sets.
        LoadPrefabs();
    }

    protected abstract void LoadPrefabs();
    protected abstract PanelPageComponent CreateComponent(PanelPageComponentData panelPageComponentData, PanelPageComponentPropertiesData defaultProperties, PanelPageComponentType panelPageComponentType);

    private PanelPageComponent[] CreateComponentsOfType(IPanelPageComponentConfigData ppccd, PanelPageComponentType panelPageComponentType)
    {
        List<PanelPageComponent> components = new List<PanelPageComponent>();

        // A null config gives an empty array, not null, so callers can loop over the result
        // without checks.
        if (ppccd != null)
        {
            var defaultProperties = ppccd.GetDefaultProperties();
            var panelPageComponentDataCollection = ppccd.GetCollection();
            for (int i = 0; i < panelPageComponentDataCollection.Length; i++)
            {
                components.Add(CreateComponent(panelPageComponentDataCollection[i], defaultProperties, panelPageComponentType));
            }
        }
        return components.ToArray();
    }

    protected GameObject CreateComponentObject(GameObject objectPrefab)
    {
        return UnityEngine.Object.Instantiate(objectPrefab);
    }

    /// <summary>
    /// Every key is always added, even when its array is empty, because PanelPage looks up
    /// "buttons", "pdfs" and "videos" without checking. For example, two buttons and no PDF config
    /// give "buttons" two entries and "pdfs" none.
    /// </summary>
    public Dictionary<string, PanelPageComponent[]> CreatePanelPageComponents(PanelPageComponentCollectionData panelPageComponentsData)
    {
        var panelPageComponentDictionary = new Dictionary<string, PanelPageComponent[]>();

        panelPageComponentDictionary.Add("buttons", CreateComponentsOfType(panelPageComponentsData.buttons, PanelPageComponentType.Button));
        panelPageComponentDictionary.Add("pdfs", CreateComponentsOfType(panelPageComponentsData.pdfs, PanelPageComponentType.PDF));
        panelPageComponentDictionary.Add("videos", CreateComponentsOfType(panelPageComponentsData.videos, PanelPageComponentType.Video));
        panelPageComponentDictionary.Add("bullets", CreateComponentsOfType(panelPageComponentsData.bullets, PanelPageComponentType.Bullet));
        panelPageComponentDictionary.Add("images", CreateComponentsOfType(panelPageComponentsData.images, PanelPageComponentType.Image));
        panelPageComponentDictionary.Add("texts", CreateComponentsOfType(panelPageComponentsData.texts, PanelPageComponentType.Text));

        return panelPageComponentDictionary;
    }
}
