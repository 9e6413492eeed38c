/// <summary>
/// Base for page components: desktop and VR layouts plus an integer hierarchy_order.
/// </summary>
public abstract class PanelPageComponentData
{
    public PanelCommonPropertiesData desktop { get; set; }
    public PanelCommonPropertiesData vr { get; set; }

    public int hierarchy_order { get; set; }
}
