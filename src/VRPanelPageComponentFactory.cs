/*
 * Loads the six VR component prefabs and builds the matching VR component for each page component
 * type. Each case casts the data and default properties to that type's classes and instantiates
 * that type's prefab. Data and type must therefore match, or the cast throws InvalidCastException.
 */
using UnityEngine;

//Factory that produces VR Panel components.
public class VRPanelPageComponentFactory : PanelPageComponentFactory
{
    /// <summary>
    /// Resources.Load returns null for a missing path, so these prefab names must exist under a
    /// Resources folder.
    /// </summary>
    protected override void LoadPrefabs()
    {
        panelPageButtonPrefab = Resources.Load<GameObject>("Prefabs/VRPanelButton");
        panelPageBulletPrefab = Resources.Load<GameObject>("Prefabs/VRPanelBullet");
        panelPageVideoPrefab = Resources.Load<GameObject>("Prefabs/VRPanelVideo");
        panelPageTextPrefab = Resources.Load<GameObject>("Prefabs/VRPanelText");
        panelPageImagePrefab = Resources.Load<GameObject>("Prefabs/VRPanelImage");
        panelPagePDFPrefab = Resources.Load<GameObject>("Prefabs/VRPanelPDF");
    }

    protected override PanelPageComponent CreateComponent(PanelPageComponentData panelPageComponentData, PanelPageComponentPropertiesData defaultProperties, PanelPageComponentType panelPageComponentType)
    {
        switch (panelPageComponentType)
        {
            case PanelPageComponentType.Button:
                return new VRPanelPageButton((PanelPageButtonData)panelPageComponentData, (PanelPageButtonPropertiesData)defaultProperties, CreateComponentObject(panelPageButtonPrefab));

            case PanelPageComponentType.PDF:
                return new VRPanelPagePDF((PanelPagePDFData)panelPageComponentData, (PanelPagePDFPropertiesData)defaultProperties, CreateComponentObject(panelPagePDFPrefab));

            case PanelPageComponentType.Video:
                return new VRPanelPageVideo((PanelPageVideoData)panelPageComponentData, (PanelPageVideoPropertiesData)defaultProperties, CreateComponentObject(panelPageVideoPrefab));

            case PanelPageComponentType.Bullet:
                return new VRPanelPageBullet((PanelPageBulletData)panelPageComponentData, (PanelPageBulletPropertiesData)defaultProperties, CreateComponentObject(panelPageBulletPrefab));

            case PanelPageComponentType.Text:
                return new VRPanelPageText((PanelPageTextData)panelPageComponentData, (PanelPageTextPropertiesData)defaultProperties, CreateComponentObject(panelPageTextPrefab));

            case PanelPageComponentType.Image:
                return new VRPanelPageImage((PanelPageImageData)panelPageComponentData, (PanelPageImagePropertiesData)defaultProperties, CreateComponentObject(panelPageImagePrefab));

            // Unlisted types fall back to a button, which still needs button data and button
            // properties for the casts to succeed.
            default:
                return new VRPanelPageButton((PanelPageButtonData)panelPageComponentData, (PanelPageButtonPropertiesData)defaultProperties, CreateComponentObject(panelPageButtonPrefab));
        }
    }
}
