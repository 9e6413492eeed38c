/*
 * Shows one bullet item. The "en" entry of its text map is written to the first TextMeshProUGUI in
 * the component object's children, and hierarchy_order sets its stacking order.
 */
using UnityEngine;
using TMPro;

public class PanelPageBullet : PanelPageComponent
{
    protected PanelPageBulletData panelPageComponentData;
    private TextMeshProUGUI panelPageBulletText;

    public PanelPageBullet(PanelPageBulletData panelPageComponentData, PanelPageComponentPropertiesData defaultProperties, GameObject componentObject) : base(defaultProperties, componentObject)
    {
        this.panelPageComponentData = panelPageComponentData;
        panelPageBulletText = componentObject.GetComponentInChildren<TextMeshProUGUI>();
    }

    public override void ApplyComponentProperties()
    {
        // A text map without an "en" key throws KeyNotFoundException.
        panelPageBulletText.text = panelPageComponentData.text["en"];
    }

    public override void ApplyPositionProperties()
    {
    }

    public override int GetHierarchyIndex()
    {
        return panelPageComponentData.hierarchy_order;
    }
}
