/// <summary>
/// Raises OpenVideoPageEvent with its page ID and a view index that starts at 0.
/// </summary>
public class OpenVideoPageCommand: PageButtonCommand {

	public OpenVideoPageCommand(string pageID) : base(pageID, 0){

	}

    public override void Execute() {
        EventManager.Instance.TriggerEvent(new OpenVideoPageEvent(pageID, viewIndex));
    }
}
