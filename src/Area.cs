using System.Collections.Generic;
using UnityEngine;

public abstract class Area
{
    public string                   Id { get; private set; }
    public List<Hotspot>            HotspotList { get; private set; }
    public AudioClip                Clip { get; private set; }
    public Texture                  Image { get; protected set; }
    public List<string>             PanelList { get; private set; }

    public Area(string id, List<Hotspot> hotspotList, Texture image, AudioClip clip)
    {
        Id = id;        //Set id, hotspotlist, back image info
        HotspotList = hotspotList;
        Image = image;
        Clip = clip;

        MakePanelList();
    }

    private void MakePanelList()
    {
        //Initialize list
        PanelList = new List<string>();

        //Fills panel list with pages that are related in this area for WindowController
        for (int i = 0; i < HotspotList.Count; i++)
        {
            // Only intent hotspots open windows, so only their ids go into PanelList.
            if (HotspotList[i].HotspotType == (int)EnumData.HotspotType.Intent ||
                 HotspotList[i].HotspotType == (int)EnumData.HotspotType.ExitingIntent)
            {
                // The cast throws if an intent hotspot carries a command other than
                // WindowHotspotCommand.
                PanelList.Add(((WindowHotspotCommand)HotspotList[i].Command).GetID());
            }
        }
    }

    /// <summary>
    /// PanelList and hotspots stay unchanged; only the background texture is replaced.
    /// </summary>
    public void UpdateImage(Texture2D newImage)
    {
        //Updates background image
        Image = newImage;
    }

    /// <summary>
    /// Takes the loaded clips of the same names, e.g. those of an update bundle that replaces the
    /// bundle the clips came from.
    /// </summary>
    public virtual void UpdateClips()
    {
        Clip = GetLoadedClip(Clip);
    }

    protected AudioClip GetLoadedClip(AudioClip clip)
    {
        return clip == null ? null : AssetController.Instance.GetAudioClip(clip.name);
    }
}
