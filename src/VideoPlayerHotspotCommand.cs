/// <summary>
/// Raises StartVideoEvent with the index from AddHotspotButtonIndex, or 0 if it was never set.
/// </summary>
public class VideoPlayerHotspotCommand : Command {
    private int hotspotButtonIndex;

    public void AddHotspotButtonIndex(int index) {
        hotspotButtonIndex = index;
    }

    public void Execute() {
		EventManager.Instance.TriggerEvent (new StartVideoEvent(hotspotButtonIndex));
	}
}
