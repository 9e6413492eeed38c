/*
 * Plays one video with an AVPro MediaPlayer found in the component object's children. The
 * constructor finds the player, its DisplayUGUI and the object's background Image, then subscribes
 * to player events. ApplyComponentProperties sets the video path. PanelPage calls SetTransparency
 * and PlayVideo when the page is shown, and StopVideo when it is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using RenderHeads.Media.AVProVideo;

public class PanelPageVideo : PanelPageComponent
{
    protected PanelPageVideoData panelPageComponentData;
    private MediaPlayer avproDisplay;
    private DisplayUGUI displayUGUI;
    private Image background;

    public PanelPageVideo(PanelPageVideoData panelPageVideoData, PanelPageComponentPropertiesData defaultProperties, GameObject componentObject) : base(defaultProperties, componentObject)
    {
        panelPageComponentData = panelPageVideoData;
        avproDisplay = componentObject.GetComponentInChildren<MediaPlayer>();
        displayUGUI = componentObject.GetComponentInChildren<DisplayUGUI>();
        background = componentObject.GetComponent<Image>();

        RegisterVideoEvents();
    }

    private void RegisterVideoEvents()
    {
       avproDisplay.Events.AddListener(OnVideoEvent);
    }

    private void OnVideoEvent(MediaPlayer mp, MediaPlayerEvent.EventType eventType, ErrorCode errorCode)
    {
        // Only the Started event acts: the display turns opaque white once playback begins.
        if(eventType == MediaPlayerEvent.EventType.Started)
        {
            displayUGUI.color = new Color(1f, 1f, 1f, 1f);
        }
    }

    public override void ApplyComponentProperties()
    {
        avproDisplay.m_VideoPath = AssetController.Instance.GetVideoURL(panelPageComponentData.source);
    }

    public override void ApplyPositionProperties()
    {
    }

    public override int GetHierarchyIndex()
    {
        return panelPageComponentData.hierarchy_order;
    }

    public void StopVideo()
    {
        avproDisplay.Stop();
        // Rewinding after stopping makes the next PlayVideo start from the beginning.
        avproDisplay.Rewind(true);
    }

    public void PlayVideo()
    {
        avproDisplay.Play();
    }        
    public void SetTransparency()
    {
        // Does nothing for opaque videos. alpha_packing must exactly match an AlphaPacking name,
        // or Enum.Parse throws.
        if (panelPageComponentData.transparent)
        {
            displayUGUI.material = Resources.Load<Material>("Materials/UI-TransparentVideo");
            avproDisplay.m_AlphaPacking = (AlphaPacking)System.Enum.Parse(typeof(AlphaPacking), panelPageComponentData.alpha_packing);
            background.enabled = false;
        }
    }
}
