using UnityEngine;
using EnhancedUI.EnhancedScroller;
using UnityEngine.Events;

/// <summary>
/// Class used to feed the Tour entries in the CompanyPageScroller and to make the CompanyPageScrollerEntry.
/// </summary>
public class CompanyPageScrollerData : VellerelScrollerData
{
    public string TitleTxt;
    public Sprite TourSprite;
    /// <summary>
    /// Not read by CompanyPageScrollerEntry.
    /// </summary>
    public bool Refresh;
    /// <summary>
    /// Turns the edit, upload, remove and play buttons group on or off in the entry.
    /// </summary>
    public bool EditButtonsActive;
    public string LocationTxt;
    public string AuthorTxt;
    public string DescriptionTxt;
    public UnityAction EditTourAction;
    public UnityAction UploadTourAction;
    public UnityAction RemoveTourAction;
    public UnityAction PlayTourAction;
}

/// <summary>
/// Class used to feed the UpdateButton entry in the CompanyPageScroller and make the CompanyPageUpdateButtonEntry.
/// </summary>
public class CompanyPageUpdateButtonData : VellerelScrollerData {
    /// <summary>
    /// Wired to the update button in CompanyPageUpdateButtonEntry.
    /// </summary>
    public UnityAction UpdateAction;
}
