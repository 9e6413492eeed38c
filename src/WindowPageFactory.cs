/// <summary>
/// Creates window pages from window data
/// </summary>
public class WindowPageFactory
{
    /// <summary>
    /// Maps the configured page type to a concrete WindowPage; wpd must be non-null because its
    /// type is read first.
    /// </summary>
    public static WindowPage CreateWindowPage(string id, WindowPageInfo wpd)
    {
        switch ((WindowPageType)wpd.type)
        {
            case WindowPageType.Button:
                WindowButtonInfo[] windowButtonInfo = new WindowButtonInfo[wpd.button_info.Length];
                
                for (int i = 0; i < windowButtonInfo.Length; i++)
                {
                    // Each command comes from CommandFactory and is cast directly, so a command of
                    // another type throws InvalidCastException.
                    windowButtonInfo[i] = new WindowButtonInfo(
                                                    wpd.button_info[i].name,
                                                    (PageButtonCommand)CommandFactory.CreateCommand(wpd.button_info[i].command));
                }

                return new ButtonPage(id, wpd.text, windowButtonInfo);

            case WindowPageType.PDF:
                // PDF pages get the file's bytes loaded at creation, while video pages get only a
                // URL for the path.
                return new WindowPDFPage(id, AssetController.Instance.GetPdfBytes(wpd.path) );

            case WindowPageType.Video:
                return new VideoPage(id, AssetController.Instance.GetVideoURL(wpd.path));

            default:
                
                // Unknown types yield null, which WindowFactory stores in its page array
                // unchecked.
                return null;
        }
    }

    
}
