/*
 * Shows one image. ApplyComponentProperties sets the Image on the component object to the sprite
 * named by source, and hierarchy_order sets its stacking order.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelPageImage : PanelPageComponent
{
    protected PanelPageImageData panelPageComponentData;
    private Image panelPageImage;

    public PanelPageImage(PanelPageImageData panelPageImageData, PanelPageComponentPropertiesData defaultProperties, GameObject componentObject) : base(defaultProperties, componentObject)
    {
        panelPageComponentData = panelPageImageData;
        panelPageImage = componentObject.GetComponent<Image>();
    }

    public override void ApplyComponentProperties()
    {
        panelPageImage.sprite = AssetController.Instance.GetSprite(panelPageComponentData.source);
        // When AssetController has no sprite for this source, the same string is tried as a
        // Resources path; if both miss, the sprite stays null.
        if (panelPageImage.sprite == null)
        {
            panelPageImage.sprite = Resources.Load<Sprite>(panelPageComponentData.source);
        }
    }

    public override void ApplyPositionProperties()
    {
    }

    public override int GetHierarchyIndex()
    {
        return panelPageComponentData.hierarchy_order;
    }
}
