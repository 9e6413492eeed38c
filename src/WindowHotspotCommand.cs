/*
 * Raises OpenWindowEvent with a window ID plus a hotspot position and button index set through the
 * two Add methods; if those are not called, they stay Vector3.zero and 0.
 */
using UnityEngine;

public class WindowHotspotCommand : Command {
    private string windowID;
    private int hotspotButtonIndex;
    private Vector3 hotspotPosition;

    public WindowHotspotCommand(string windowID) {
        this.windowID = windowID;
    }

    public void AddHotspotPositionForWindowLocation(Vector3 hotspotPosition) {
        this.hotspotPosition = hotspotPosition;
    }

    public void AddHotspotButtonIndex(int hotspotButtonIndex) {
        this.hotspotButtonIndex = hotspotButtonIndex;
    }

    public void Execute() {
        EventManager.Instance.TriggerEvent(new OpenWindowEvent(windowID, hotspotPosition, hotspotButtonIndex));
    }

    /// <summary>
    /// Returns the window ID, the only field set at construction.
    /// </summary>
    public string GetID() {
        return windowID;
    }
}
