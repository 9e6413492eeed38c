/// <summary>
/// Raises OpenPDFPageEvent with the page ID, the view index (0 unless AddViewIndex changes it) and
/// the PDF page number.
/// </summary>
public class OpenPDFCommand : PageButtonCommand {
    int pageNumber;
    public OpenPDFCommand(string pageID, int pageNumber) : base(pageID, 0) {
        this.pageID = pageID;
        this.pageNumber = pageNumber;
    }

    public override void Execute() {
        EventManager.Instance.TriggerEvent(new OpenPDFPageEvent(pageID, viewIndex, pageNumber));
    }
}
