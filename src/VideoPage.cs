/// <summary>
/// A window page that only holds the address of a video.
/// </summary>
public class VideoPage : WindowPage {
    public string videoURL { get; set; }

    public VideoPage(string id, string videoURL) : base(id)
    {
        this.videoURL = videoURL;
    }
}
