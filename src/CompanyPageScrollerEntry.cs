/*
 * Fills a company-page tour cell from a CompanyPageScrollerData: the edit-button group's
 * visibility, the title, sprite and text fields, and the handlers of the four buttons. SetData
 * casts its argument to CompanyPageScrollerData each time, so any other data type throws
 * InvalidCastException.
 */
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Class that expands on CellView from EnhancedScroller library. Used to show tours on companypage.
/// </summary>
public class CompanyPageScrollerEntry : CellView {

    public GameObject EditButtons;
    public Text TitleTxt;
    public Image TourImage;
    public GameObject TitleBackground;
    public GameObject ExpandParent;
    public Text LocationTxt;
    public Text AuthorTxt;
    public Text DescriptionTxt;
    public Button EditBtn;
    public Button UploadBtn;
    public Button PlayBtn;
    public Button RemoveBtn;
    public override void SetData(VellerelScrollerData itemDetails) {
        base.SetData(itemDetails);
        // Only the EditButtons container's visibility depends on EditButtonsActive; the texts,
        // image and button handlers below are set either way.
        EditButtons.SetActive(((CompanyPageScrollerData)itemDetails).EditButtonsActive);
        TitleTxt.text = ((CompanyPageScrollerData)itemDetails).TitleTxt;
        TourImage.sprite = ((CompanyPageScrollerData)itemDetails).TourSprite;
        LocationTxt.text = ((CompanyPageScrollerData)itemDetails).LocationTxt;
        AuthorTxt.text = ((CompanyPageScrollerData)itemDetails).AuthorTxt;
        DescriptionTxt.text = ((CompanyPageScrollerData)itemDetails).DescriptionTxt;
        // All four buttons get their actions whether or not the edit buttons are visible, so
        // hiding EditButtons does not unbind them.
        SetMethod(UploadBtn, ((CompanyPageScrollerData)itemDetails).UploadTourAction);
        SetMethod(RemoveBtn,((CompanyPageScrollerData)itemDetails).RemoveTourAction); 
        SetMethod(EditBtn,((CompanyPageScrollerData)itemDetails).EditTourAction);
        SetMethod(PlayBtn,((CompanyPageScrollerData)itemDetails).PlayTourAction);
    }
}
