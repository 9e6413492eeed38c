using Newtonsoft.Json;

/// <summary>
/// Turns config JSON text into the config classes; the JSON keys are their property names.
/// </summary>
public class ConfigBuilder
{
    public TourConfigData BuildTourConfig(string jsonText)
    {
        return BuildTourComponentData<TourConfigData>(jsonText);
    }

    public T BuildTourComponentData<T>(string jsonText)
    {
        return JsonConvert.DeserializeObject<T>(jsonText);
    }
}
