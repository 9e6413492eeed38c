/*
 * Video item data: source, whether the video is transparent, and its alpha packing name.
 */
using UnityEngine;

public class PanelPageVideoData : PanelPageComponentData
{
    public string source { get; set; }

    public bool transparent { get; set; }

    public string alpha_packing { get; set; }
}
