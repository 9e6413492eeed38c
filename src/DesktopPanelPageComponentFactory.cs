/*
 * Creates desktop page components. It loads one prefab per component type, then maps each
 * component type to its desktop class, a fresh instance of the matching prefab, and its data and
 * default properties cast to that type's own classes.
 */
using UnityEngine;

public class DesktopPanelPageComponentFactory : PanelPageComponentFactory
{
    protected override void LoadPrefabs()
    {
        // Load Prefabs
        panelPageButtonPrefab = Resources.Load<GameObject>("Prefabs/DesktopPanelButton");
        // Resources.Load returns null for a missing path. The failure then shows up only when that
        // type is instantiated.
        panelPageBulletPrefab = Resources.Load<GameObject>("Prefabs/DesktopPanelBullet");
        panelPageVideoPrefab = Resources.Load<GameObject>("Prefabs/DesktopPanelVideo");
        panelPageTextPrefab = Resources.Load<GameObject>("Prefabs/DesktopPanelText");
        panelPageImagePrefab = Resources.Load<GameObject>("Prefabs/DesktopPanelImage");
        panelPagePDFPrefab = Resources.Load<GameObject>("Prefabs/DesktopPanelPDF");
    }

    /// <summary>
    /// A data or properties object of the wrong class for the given type makes its cast throw
    /// InvalidCastException.
    /// </summary>
    protected override PanelPageComponent CreateComponent(PanelPageComponentData panelPageComponentData, PanelPageComponentPropertiesData defaultProperties, PanelPageComponentType panelPageComponentType)
    {
        switch (panelPageComponentType)
        {
            case PanelPageComponentType.Button:
                return new DesktopPanelPageButton((PanelPageButtonData)panelPageComponentData, (PanelPageButtonPropertiesData)defaultProperties, CreateComponentObject(panelPageButtonPrefab));
            case PanelPageComponentType.PDF:
                return new DesktopPanelPagePDF((PanelPagePDFData)panelPageComponentData, (PanelPagePDFPropertiesData)defaultProperties, CreateComponentObject(panelPagePDFPrefab));
            case PanelPageComponentType.Video:
                return new DesktopPanelPageVideo((PanelPageVideoData)panelPageComponentData, (PanelPageVideoPropertiesData)defaultProperties, CreateComponentObject(panelPageVideoPrefab));
            case PanelPageComponentType.Bullet:
                return new DesktopPanelPageBullet((PanelPageBulletData)panelPageComponentData, (PanelPageBulletPropertiesData)defaultProperties, CreateComponentObject(panelPageBulletPrefab));
            case PanelPageComponentType.Text:
                return new DesktopPanelPageText((PanelPageTextData)panelPageComponentData, (PanelPageTextPropertiesData)defaultProperties, CreateComponentObject(panelPageTextPrefab));
            case PanelPageComponentType.Image:
                return new DesktopPanelPageImage((PanelPageImageData)panelPageComponentData, (PanelPageImagePropertiesData)defaultProperties, CreateComponentObject(panelPageImagePrefab));
            // Any type not listed falls back to a button. This still needs button data and button
            // properties, or the casts throw.
            default:
                return new DesktopPanelPageButton((PanelPageButtonData)panelPageComponentData, (PanelPageButtonPropertiesData)defaultProperties, CreateComponentObject(panelPageButtonPrefab));
        }
    }
}
