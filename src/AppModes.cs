/*
 * Holds one shared set of AppMode flags that records which app features are switched on at the
 * same moment. The single instance is created on first read of Instance and starts at
 * AppMode.None. Each Set...Active method adds or clears one flag and leaves the rest alone, and
 * each ...IsActive method tests one flag, so callers can combine several modes and query them
 * independently.
 */
using UnityEngine;

public class AppModes
{
    private static AppModes instance;

    /// <summary>
    /// Creates the instance on first access; the private constructor leaves this property as the
    /// only way to obtain one.
    /// </summary>
    public static AppModes Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AppModes();
            }
            return instance;
        }
    }

    public AppMode CurrentMode { get; private set; }

    AppModes()
    {
        CurrentMode = AppMode.None;
    }

    /// <summary>
    /// True ORs the Map flag in and false masks it out; e.g. with Map|Window set,
    /// SetMapActive(false) leaves just Window. The other setters follow the same pattern.
    /// </summary>
    public void SetMapActive(bool value)
    {
        CurrentMode = value ? CurrentMode |= AppMode.Map : CurrentMode &= ~AppMode.Map;
    }
    public void SetWindowActive(bool value)
    {
        CurrentMode = value ? CurrentMode |= AppMode.Window : CurrentMode &= ~AppMode.Window;
    }
    public void SetUserGuideActive(bool value)
    {
        CurrentMode = value ? CurrentMode |= AppMode.UserGuide : CurrentMode &= ~AppMode.UserGuide;
    }
    public void SetSplitScreenActive(bool value)
    {
        CurrentMode = value ? CurrentMode |= AppMode.SplitScreen : CurrentMode &= ~AppMode.SplitScreen;
    }
    public void SetLaserPointerActive(bool value)
    {
        CurrentMode = value ? CurrentMode |= AppMode.LaserPointer : CurrentMode &= ~AppMode.LaserPointer;
    }
    public void SetAreaChangingActive(bool value)
    {
        CurrentMode = value ? CurrentMode |= AppMode.AreaChanging : CurrentMode &= ~AppMode.AreaChanging;
    }
    public void SetDrawingActive(bool value)
    {
        CurrentMode = value ? CurrentMode |= AppMode.Drawing : CurrentMode &= ~AppMode.Drawing;
    }

    /// <summary>
    /// True when every bit of Map is present in CurrentMode, whatever other flags are also set.
    /// </summary>
    public bool MapIsActive()
    {
        return (CurrentMode & AppMode.Map) == AppMode.Map;
    }
    public bool WindowIsActive()
    {
        return (CurrentMode & AppMode.Window) == AppMode.Window;
    }
    public bool UserGuideIsActive()
    {
        return (CurrentMode & AppMode.UserGuide) == AppMode.UserGuide;
    }
    public bool SplitScreenIsActive()
    {
        return (CurrentMode & AppMode.SplitScreen) == AppMode.SplitScreen;
    }
    public bool LaserPointerIsActive()
    {
        return (CurrentMode & AppMode.LaserPointer) == AppMode.LaserPointer;
    }
    /// <summary>
    /// Tests the AreaChanging flag, the one written by SetAreaChangingActive.
    /// </summary>
    public bool SceneChangingIsActive()
    {
        return (CurrentMode & AppMode.AreaChanging) == AppMode.AreaChanging;
    }
    public bool DrawingIsActive()
    {
        return (CurrentMode & AppMode.Drawing) == AppMode.Drawing;
    }
}
