/// <summary>
/// Config of one kind of panel page component: the properties shared by the kind and the
/// components themselves.
/// </summary>
public interface IPanelPageComponentConfigData
{
    PanelPageComponentPropertiesData GetDefaultProperties();
    PanelPageComponentData[] GetCollection();
}
