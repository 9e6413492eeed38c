/*
 * Extends SceneData with two settable path strings, one for a video and one for a triggered sound.
 */
using UnityEngine;

using Newtonsoft.Json;
using Paroxe.PdfRenderer;

using static HotspotData;

public class VideoSceneData : SceneData
{
    public string videoFilePath { get; set; }
    public string triggeredSoundFilePath { get; set; }

    public VideoSceneData() : base()
    {

    }
}
