using UnityEngine;

/// <summary>
/// Gives plain classes the menu scene's MainMenu. Init runs again each time the menu scene loads.
/// </summary>
public class UIManager
{
    private static UIManager instance;
    public static UIManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIManager();
            }
            return instance;
        }
    }

    public MainMenu MainMenu { get; private set; }

    public void Init()
    {
        MainMenu = Object.FindObjectOfType<MainMenu>();
    }
}
