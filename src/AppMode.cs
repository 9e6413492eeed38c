using System;

/// <summary>
/// Interface modes kept by AppModes; each mode is one bit so several can be on at once.
/// </summary>
[Flags]
public enum AppMode
{
    None = 0,
    Map = 1,
    Window = 2,
    UserGuide = 4,
    SplitScreen = 8,
    LaserPointer = 16,
    AreaChanging = 32,
    Drawing = 64
}
