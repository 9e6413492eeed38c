/// <summary>
/// Holds a page ID and view index for subclasses; AddViewIndex overwrites the index, and Execute
/// here does nothing.
/// </summary>
public class PageButtonCommand : Command {
    protected string pageID;
    protected int viewIndex;

    public PageButtonCommand(string pageID, int viewIndex) {
        this.pageID = pageID;
        this.viewIndex = viewIndex;
    }

    public void AddViewIndex(int viewIndex) {
        this.viewIndex = viewIndex;
    }

    public virtual void Execute() {
    }
}
