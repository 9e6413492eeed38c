using System.Collections.Generic;
using UnityEngine;

/*
 *  This class is used to represent a video scene in the application.
 */

public class VideoScene : Area
{
    public string VideoFileName { get; private set; }

    /// <summary>
    /// The first frame of the video is passed to the base as the scene's image, so a video scene
    /// can be shown before playback starts.
    /// </summary>
    public VideoScene(string id, List<Hotspot> hotspotList, string videoFilePath, Texture firstFrame, AudioClip clip) : base(id, hotspotList, firstFrame, clip)
    {
        // The argument is a file path, but it is stored under VideoFileName exactly as given.
        VideoFileName = videoFilePath;
        // Sets Image again to the same first frame that was already passed to the base
        // constructor.
        Image = firstFrame;
    }
}
