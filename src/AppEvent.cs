/*
 * Defines the message classes the application passes between its parts: an empty AppEvent base
 * plus subclasses that either carry nothing but their type or carry a few values fixed when
 * constructed. Every property has a private setter and is assigned only in its constructor, so an
 * event keeps the values it was created with. ToggleEvent and OpenPageEvent serve as intermediate
 * bases whose subclasses reuse the inherited fields and differ mostly by type, adding at most a
 * field or two of their own.
 */
using System;

/// <summary>
/// Has no members, so an event is told apart by its runtime type and by whatever fields a subclass
/// adds; a type check against AppEvent matches every class below.
/// </summary>
public class AppEvent
{
}

/// <summary>
/// Carries no data; as with every other member-less subclass here, the type alone is the whole
/// message.
/// </summary>
public class GazeClickEvent : AppEvent
{
}

/// <summary>
/// Base for on/off events: each subclass forwards its bool to this constructor, so code holding any
/// ToggleEvent can read ToggleState without knowing the concrete type.
/// </summary>
public class ToggleEvent : AppEvent
{
    public bool ToggleState { get; private set;}

    public ToggleEvent(bool toggleState)
    {
        ToggleState = toggleState;
    }
}

public class ChangeSceneEvent : AppEvent
{
    /// <summary>
    /// Holds the target scene as a plain string; nothing checks it for null or empty, so any such
    /// rule belongs to whoever creates the event.
    /// </summary>
    public string NewScene { get; private set; }

    public ChangeSceneEvent(string scene)
    {
        NewScene = scene;
    }
}

public class SceneChangedEvent : AppEvent
{
}

public class SceneHotspotTriggeredEvent : AppEvent
{
    /// <summary>
    /// Typed as the Command base even though the constructor only accepts a SceneHotspotCommand, so
    /// a reader that needs SceneHotspotCommand members must cast back.
    /// </summary>
    public Command SceneHotspotCommand { get; private set; }

    public SceneHotspotTriggeredEvent(SceneHotspotCommand shc)
    {
        SceneHotspotCommand = shc;
    }
}

public class GoToPreviousSceneEvent : AppEvent
{
}

public class ImageSphereFadeOutCompleteEvent : AppEvent
{
}

public class ImageSphereFadeInCompleteEvent : AppEvent
{
}

public class OpenWindowEvent : AppEvent
{
    public string WindowID { get; private set; }
    /// <summary>
    /// Vector3 is a struct, so this stores a copy; later changes to the caller's vector do not
    /// reach the event.
    /// </summary>
    public UnityEngine.Vector3 HotspotPosition { get; private set;}
    public int HotspotButtonIndex { get; private set; }

    public OpenWindowEvent(string window, UnityEngine.Vector3 hotspotPosition, int hotspotButtonIndex)
    {
        WindowID = window;
        HotspotPosition = hotspotPosition;
        HotspotButtonIndex = hotspotButtonIndex;
    }
}

/// <summary>
/// Identifies the hotspot button by int index only, unlike PanelOpenedEvent and PanelClosedEvent,
/// which carry a Panel object.
/// </summary>
public class PanelClosingEvent : AppEvent
{
    public int HotspotButtonIndex { get; private set; }

    public PanelClosingEvent(int hotspotButtonIndex)
    {
        HotspotButtonIndex = hotspotButtonIndex;
    }

}

public class CloseWindowEvent : AppEvent
{
    public int WindowViewIndex { get; private set; }

    public CloseWindowEvent(int wv)
    {
        WindowViewIndex = wv;
    }
}

public class ChangeWindowPageEvent : AppEvent
{
    /// <summary>
    /// Pairs a page ID with a view index; the index property is named ViewIndex here but
    /// WindowViewIndex in OpenPageEvent and CloseWindowEvent, so matching code must use each name
    /// as it stands.
    /// </summary>
    public string WindowPageID { get; private set; }
    public int ViewIndex { get; private set; }

    public ChangeWindowPageEvent(string windowPageID, int viewIndex)
    {
        WindowPageID = windowPageID;
        ViewIndex = viewIndex;
    }
}

public class ChangeToPrevPageEvent : AppEvent
{
    public int ViewIndex { get; private set; }
    public ChangeToPrevPageEvent(int viewIndex)
    {
        ViewIndex = viewIndex;
    }
}

/// <summary>
/// Base for the page-opening events below, each of which forwards pageID and windowViewIndex
/// unchanged to this constructor.
/// </summary>
public class OpenPageEvent : AppEvent
{
    public string PageID { get; private set;}
    public int WindowViewIndex { get; private set; }

    public OpenPageEvent(string pageID, int windowViewIndex)
    {
        PageID = pageID;
        WindowViewIndex = windowViewIndex;
    }
}

/// <summary>
/// Adds nothing to OpenPageEvent; only the subtype marks which kind of page is to be opened.
/// </summary>
public class OpenButtonPageEvent : OpenPageEvent
{
    public OpenButtonPageEvent(string pageID, int windowViewIndex) : base(pageID, windowViewIndex)
    {
    }
}

public class OpenPDFPageEvent: OpenPageEvent
{
    public int PDFPageIndex { get; private set; }

    /// <summary>
    /// The base constructor runs first and stores PageID and WindowViewIndex; only then is
    /// PDFPageIndex set, with no range check.
    /// </summary>
    public OpenPDFPageEvent(string pageID, int windowViewIndex, int pdfPageIndex) : base(pageID, windowViewIndex)
    {
        PDFPageIndex = pdfPageIndex;
    }
}

/// <summary>
/// Like OpenButtonPageEvent, differs from its base only by type.
/// </summary>
public class OpenVideoPageEvent : OpenPageEvent
{
    public OpenVideoPageEvent(string pageID, int windowViewIndex) : base(pageID, windowViewIndex)
    {
    }
}

public class VideoPageVideoFinishedEvent : AppEvent
{
}

public class WindowBackButtonPressedEvent : AppEvent
{
    public int ViewIndex { get; private set; }

    public WindowBackButtonPressedEvent(int windowViewIndex)
    {
        ViewIndex = windowViewIndex;
    }
}

/// <summary>
/// Same shape as WindowBackButtonPressedEvent; the two are separate types, so a type test for one
/// never matches the other.
/// </summary>
public class WindowCloseButtonPressedEvent : AppEvent
{
    public int ViewIndex { get; private set; }

    public WindowCloseButtonPressedEvent(int windowViewIndex)
    {
        ViewIndex = windowViewIndex;
    }
}

public class StartVideoEvent : AppEvent
{
    public int HotspotButtonIndex { get; private set; }

    public StartVideoEvent(int hotspotButtonIndex)
    {
        HotspotButtonIndex = hotspotButtonIndex;
    }
}

public class VideoReadyEvent : AppEvent
{
}

public class ARMHUDActivatedEvent : AppEvent
{
}

public class ARMHUDClosedEvent : AppEvent
{
}

public class HandDisappearedEvent : AppEvent
{
    /// <summary>
    /// Wraps a Leap.Unity.HandRepresentation from the Leap Motion Unity library, exposed unchanged
    /// as HP.
    /// </summary>
    public Leap.Unity.HandRepresentation HP { get; private set;}

    public HandDisappearedEvent(Leap.Unity.HandRepresentation hp)
    {
        HP = hp;
    }
}

public class ThumbnailDownloadedEvent : AppEvent
{
    /// <summary>
    /// AssetBundle is a Unity object reference, so the receiver gets the same loaded bundle the
    /// sender holds, not a copy.
    /// </summary>
    public UnityEngine.AssetBundle ThumbnailBundle { get; private set; }

    public ThumbnailDownloadedEvent(UnityEngine.AssetBundle bundle)
    {
        ThumbnailBundle = bundle;
    }
}

public class UpdatedAssetsDownloadedEvent : AppEvent
{
    public int BundleIndex { get; private set; }

    public UpdatedAssetsDownloadedEvent(int bundleIndex)
    {
        BundleIndex = bundleIndex;
    }
}

public class UpdateSingleAreaEvent : AppEvent
{
}

public class LeaveAreaEvent : AppEvent
{
    public string AreaName { get; private set; }
    public LeaveAreaEvent(string areaName)
    {
        AreaName = areaName;
    }
}

public class ReadyToChangeSceneEvent : AppEvent
{
}

public class NewBundleDownloadStartingEvent : AppEvent
{
    public string BundleDescription { get; private set; }
    public int BundleIndex { get; private set; }
    public int BundlesCount { get; private set; }

    /// <summary>
    /// The bundleCount argument is stored as BundlesCount; no check ties BundleIndex to
    /// BundlesCount, so any range rule is up to the sender.
    /// </summary>
    public NewBundleDownloadStartingEvent(string bundleDescription, int bundleIndex, int bundleCount)
    {
        BundleDescription = bundleDescription;
        BundleIndex = bundleIndex;
        BundlesCount = bundleCount;
    }
}

/// <summary>
/// Repeats the three fields of NewBundleDownloadStartingEvent and adds TotalBundlePhases; the two
/// types share no base beyond AppEvent.
/// </summary>
public class LQBundleDownloadStartngEvent : AppEvent
{
    public string BundleDescription { get; private set; }
    public int BundleIndex { get; private set; }
    public int BundlesCount { get; private set; }
    public int TotalBundlePhases { get; private set; }

    public LQBundleDownloadStartngEvent(string bundleDescription, int bundleIndex, int bundleCount , int totalBundlePhases)
    {
        BundleDescription = bundleDescription;
        BundleIndex = bundleIndex;
        BundlesCount = bundleCount;
        TotalBundlePhases = totalBundlePhases;
    }
}

public class DownloadPercentageChangedEvent : AppEvent
{
    /// <summary>
    /// A float here, while BufferingEvent carries an int Percentage; neither constructor clamps or
    /// validates the value.
    /// </summary>
    public float Percentage { get; private set; }
   public DownloadPercentageChangedEvent(float percentage)
    {
        Percentage = percentage;
    }
}

public class MainAssetBundlesDownloadComplete : AppEvent
{
}

/// <summary>
/// Adds nothing beyond the inherited ToggleState.
/// </summary>
public class ToggleMapsEvent : ToggleEvent
{
    public ToggleMapsEvent(bool toggleState) : base(toggleState)
    {

    }
}

public class StartAudioHotspotEvent : AppEvent
{
    public string AudioID { get; private set; }
    public int HotspotButtonIndex { get; private set; }

    public StartAudioHotspotEvent(string audioID, int hotspotButtonIndex)
    {
        AudioID = audioID;
        HotspotButtonIndex = hotspotButtonIndex;
    }
}

public class VideoPageOpenedEvent : AppEvent
{
}

public class TokensReceivedEvent : AppEvent
{
    public string Tokens { get; private set; }

    public TokensReceivedEvent(string tokens)
    {
        Tokens = tokens;
    }
}

public class BufferingEvent : AppEvent
{
    public int Percentage { get; private set; }

    public BufferingEvent(int percentage)
    {
        Percentage = percentage;
    }
}

public class MapToggledEvent : ToggleEvent
{
    public int MapIndex { get; private set; }
    public int MapType { get; private set; }

    /// <summary>
    /// Takes mapType before mapIndex, then the toggle state for the base; the argument order
    /// differs from MapChangedEvent, which puts the Map first.
    /// </summary>
    public MapToggledEvent(int mapType, int mapIndex, bool toggleState) : base(toggleState)
    {
        MapIndex = mapIndex;
        MapType = mapType;
    }
}

public class MapChangedEvent : AppEvent
{
    /// <summary>
    /// Holds the Map object itself alongside the same type and index pair used by MapToggledEvent.
    /// </summary>
    public Map NewMap { get; private set; }
    public int MapType { get; private set; }
    public int MapIndex { get; private set; }

    public MapChangedEvent(Map map, int mapType, int mapIndex)
    {
        NewMap = map;
        MapType = mapType;
        MapIndex = mapIndex;
    }
}

public class SectionToggledEvent : ToggleEvent
{
    public int SectionButtonIndex { get; private set; }

    /// <summary>
    /// The section index and toggle state are independent; the constructor does not check that the
    /// index is in range.
    /// </summary>
    public SectionToggledEvent(int sectionButtonIndex, bool toggleState) : base(toggleState)
    {
        SectionButtonIndex = sectionButtonIndex;
    }
}

public class MapMenuOptionToggledEvent : ToggleEvent
{
    public int MapMenuOptionIndex { get; private set; }

    public MapMenuOptionToggledEvent(int mapMenuOptionIndex, bool toggleState) : base(toggleState)
    {
        MapMenuOptionIndex = mapMenuOptionIndex;
    }
}

public class MapOptionsToggledEvent : ToggleEvent
{
    public MapOptionsToggledEvent(bool toggleState) : base(toggleState)
    {

    }
}

public class ElementGroupToggleEvent : ToggleEvent
{
    public int ElementButtonIndex { get; private set; }

    public ElementGroupToggleEvent(int elementButtonIndex, bool toggleState) : base(toggleState)
    {
        ElementButtonIndex = elementButtonIndex;
    }
}

/// <summary>
/// MapXYMovementInputEvent and MapXZMovementInputEvent carry the same Vector2 payload, so only the
/// event type tells which of the two movements is meant.
/// </summary>
public class MapXYMovementInputEvent : AppEvent
{
    public UnityEngine.Vector2 Input { get; private set; }

    public MapXYMovementInputEvent(UnityEngine.Vector2 input)
    {
        Input = input;
    }
}

public class MapXZMovementInputEvent : AppEvent
{
    public UnityEngine.Vector2 Input { get; private set; }

    public MapXZMovementInputEvent(UnityEngine.Vector2 input)
    {
        Input = input;
    }
}

public class MapRotationInputEvent : AppEvent
{
    public UnityEngine.Vector2 Input { get; private set; }
    /// <summary>
    /// Unlike the other map input events, rotation also carries a Vector3 axis alongside the
    /// two-component input.
    /// </summary>
    public UnityEngine.Vector3 RightAxis { get; private set; }

    public MapRotationInputEvent(UnityEngine.Vector2 input, UnityEngine.Vector3 rightAxis)
    {
        Input = input;
        RightAxis = rightAxis;
    }
}

public class MapLevelUprightInputEvent : AppEvent
{
    public MapPositioning Positioning { get; private set; }

    public MapLevelUprightInputEvent(MapPositioning mapPositioning)
    {
        Positioning = mapPositioning;
    }

}
public class MapZoomInputEvent : AppEvent
{
    public float Input { get; private set; }

    public MapZoomInputEvent(float input)
    {
        Input = input;
    }
}

public class MapScaleChangedEvent : AppEvent
{
    /// <summary>
    /// Reports a scale value with no bounds check; a zero or negative value is passed through as
    /// given.
    /// </summary>
    public float Scale { get; private set; }

    public MapScaleChangedEvent(float scale)
    {
        Scale = scale;
    }
}

public class CameraMovementInputEvent : AppEvent
{
    public UnityEngine.Vector2 Input { get; private set; }

    public CameraMovementInputEvent(UnityEngine.Vector2 input)
    {
        Input = input;
    }
}

public class UserGuideOpeningEvent : AppEvent
{
}

public class UserGuideClosingEvent : AppEvent
{
}

public class LeavePanelOpeningEvent : AppEvent
{
}

public class LeavePanelClosingEvent : AppEvent
{
}

public class MapButtonPressedEvent : AppEvent
{
}

public class MapReadyEvent : AppEvent
{
}

public class SplitScreenKeyPressedEvent :  AppEvent
{
}

/// <summary>
/// SplitScreenKeyPressedEvent carries nothing, while the button event below carries a bool; the two
/// are unrelated types.
/// </summary>
public class SplitScreenButtonToggledEvent : AppEvent
{
    public bool Toggled { get; private set; }

    public SplitScreenButtonToggledEvent(bool toggled)
    {
        Toggled = toggled;
    }
}

public class MousePointerKeyPressedEvent :  AppEvent
{
}

public class MousePointerButtonToggledEvent : AppEvent
{
    public bool Toggled { get; private set; }

    public MousePointerButtonToggledEvent(bool toggled)
    {
        Toggled = toggled;
    }
}


public class LaserBeamSentEvent : AppEvent
{
    public UnityEngine.Vector3 BeamDirection { get; private set; }

    public LaserBeamSentEvent(UnityEngine.Vector3 beamDirection)
    {
        BeamDirection = beamDirection;
    }
}


public class CameraZoomEvent : AppEvent
{
    /// <summary>
    /// The change is stored as given, with no sign or range check.
    /// </summary>
    public float FovChange { get; private set; }

    public CameraZoomEvent(float fovChange)
    {
        FovChange = fovChange;
    }
}

public class UpdateAvailableEvent : AppEvent
{
}

public class UpdateNowEvent : AppEvent
{
}

public class AutoUpdateSettingChangedEvent : AppEvent
{
    public bool IsAutoUpdating { get; private set; }

    public AutoUpdateSettingChangedEvent(bool isAutoUpdating)
    {
        IsAutoUpdating = isAutoUpdating;
    }
}

/// <summary>
/// TogglePanelSettingEvent, ToggleUserGuideSettingEvent and ToggleQuitEvent each add nothing to
/// ToggleEvent; they differ only by type.
/// </summary>
public class TogglePanelSettingEvent : ToggleEvent
{
    public TogglePanelSettingEvent(bool toggleState) : base(toggleState)
    {

    }
}

public class ToggleUserGuideSettingEvent : ToggleEvent
{
    public ToggleUserGuideSettingEvent(bool toggleState) : base(toggleState)
    {

    }
}

public class ToggleQuitEvent : ToggleEvent
{
    public ToggleQuitEvent(bool toggleState) : base(toggleState)
    {

    }
}

public class PanelOpenedEvent : AppEvent
{
    /// <summary>
    /// Carries the Panel instance that opened; PanelClosedEvent below carries the one that closed.
    /// </summary>
    public Panel OpenedPanel { get; private set; }

    public PanelOpenedEvent(Panel panel)
    {
        OpenedPanel = panel;
    }
}

public class PanelClosedEvent : AppEvent
{
    public Panel ClosedPanel { get; private set; }

    public PanelClosedEvent(Panel panel)
    {
        ClosedPanel = panel;
    }
}

public class MapsClosingEvent : AppEvent
{
}

public class MapUIEvent : AppEvent
{
    /// <summary>
    /// Type is stored together with all three values, including any a given type does not use.
    /// </summary>
    public MapUIEventType Type { get; private set; }
    public UnityEngine.Vector2 Vector2Input { get; private set; }
    public float FloatInput { get; private set; }
    public bool BoolInput { get; private set; }

    /// <summary>
    /// floatInput defaults to 0 and boolInput to false, so callers with only vector input may omit
    /// them; vector2Input has no default and must always be passed.
    /// </summary>
    public MapUIEvent(MapUIEventType type, UnityEngine.Vector2 vector2Input, float floatInput=0, bool boolInput=false)
    {
        Type = type;
        Vector2Input = vector2Input;
        FloatInput = floatInput;
        BoolInput = boolInput;
    }
}

public class MapUIMouseUpEvent : AppEvent
{
    /// <summary>
    /// The explicit constructor takes no arguments and does nothing, so the event carries only its
    /// type.
    /// </summary>
    public MapUIMouseUpEvent()
    {
    }
}

public class PanelsActiveEvent : AppEvent
{
    public bool IsActive { get; private set; }

    public PanelsActiveEvent(bool isActive)
    {
        IsActive = isActive;
    }
}

/// <summary>
/// Mute and unmute are two member-less types rather than one ToggleEvent with a bool.
/// </summary>
public class MuteButtonPressedEvent : AppEvent
{
}

public class UnmuteButtonPressedEvent : AppEvent
{
}

public class ResetMapCameraLocationEvent : AppEvent
{
}
