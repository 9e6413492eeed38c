/// <summary>
/// Raises a StartAudioHotspotEvent carrying the constructor's audio ID and the HotspotButtonIndex
/// set beforehand, which is 0 if never set.
/// </summary>
public class AudioHotspotCommand : Command {
    public int HotspotButtonIndex { get; set; }
    private string audioID;

    public AudioHotspotCommand(string audioID) {
        this.audioID = audioID;
    }

    public void Execute() {
        EventManager.Instance.TriggerEvent(new StartAudioHotspotEvent(audioID, HotspotButtonIndex));
    }
}
