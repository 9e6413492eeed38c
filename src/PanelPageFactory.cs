/*
 * Builds a PanelPage from page data. The components come first, from the component factory that a
 * subclass must set. A subclass then builds the view around them, and both go into the new page.
 * Subclasses can use the helpers here to parent components under the view object and to order them
 * by hierarchy index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class PanelPageFactory 
{
    protected PanelPageComponentFactory panelPageComponentFactory;

    protected abstract void LoadPrefabs();
    public PanelPage CreatePanelPage(PanelPageData panelPageConfig)
    {
        var panelPageComponentDictionary = CreatePanelPageComponents(panelPageConfig);

        return new PanelPage(CreatePanelPageView(panelPageConfig, panelPageComponentDictionary), panelPageComponentDictionary, panelPageConfig.properties);
    }

    protected abstract PanelPageView CreatePanelPageView(PanelPageData panelPageData, Dictionary<string, PanelPageComponent[]> components);

    private Dictionary<string, PanelPageComponent[]> CreatePanelPageComponents(PanelPageData panelPageData)
    {
        return panelPageComponentFactory.CreatePanelPageComponents(panelPageData.components);
    }

    protected void AddComponentsToPanelPageObject(GameObject panelPageViewObject, Dictionary<string, PanelPageComponent[]> panelPageComponentDictionary)
    {
        foreach (KeyValuePair<string, PanelPageComponent[]> entry in panelPageComponentDictionary)
        {
            // PDF components are skipped; their pages are rendered and parented under the view
            // later, when OpenPDFPage runs.
            if (!entry.Key.Equals("pdfs"))
            {
                foreach (var panelPageComponent in entry.Value)
                {
                    panelPageComponent.SetParent(panelPageViewObject.transform);
                    panelPageComponent.ApplyPositionProperties();
                    panelPageComponent.ApplyComponentProperties();
                }
            }
        }
    }

    protected virtual void OrderComponentsInHierarchy(Dictionary<string, PanelPageComponent[]> components)
    {
        // Keyed by hierarchy_order, so two components with the same order make Add throw an
        // ArgumentException.
        Dictionary<int, PanelPageComponent> hierarchyIndexDictionary = new Dictionary<int, PanelPageComponent>();
        foreach (var componentList in components.Values)
        {
            foreach (var component in componentList)
            {
                hierarchyIndexDictionary.Add(component.GetHierarchyIndex(), component);
            }
        }

        // Each component moves to the sibling index equal to its order, so order 0 becomes its
        // parent's first child.
        foreach (var componentIndexEntry in hierarchyIndexDictionary)
        {
            componentIndexEntry.Value.ApplyHierarchyIndex(componentIndexEntry.Key);
        }
    }

    private PanelPage GeneratePanelPage(PanelPageView ppv, Dictionary<string, PanelPageComponent[]> panelPageComponentDictionary, PanelPagePropertiesData panelPagePropertiesData)
    {
        return new PanelPage(ppv, panelPageComponentDictionary, panelPagePropertiesData);
    }

    protected PanelPageFactory()
    {
        
    }
}
