using UnityEngine;

/// <summary>
/// Switches the scene's directional lights, which light the map models while maps are shown.
/// </summary>
public class LightController
{
    private static LightController instance;

    public static LightController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new LightController();
            }
            return instance;
        }
    }

    public void SetDirectionalLightActive(bool value)
    {
        foreach (Light light in Object.FindObjectsOfType<Light>())
        {
            if (light.type == LightType.Directional)
            {
                light.enabled = value;
            }
        }
    }
}
