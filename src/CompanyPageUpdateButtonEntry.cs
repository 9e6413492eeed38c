using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Class that expands on CellView from EnhancedScroller library. Used to make button to update scroller on CompanyPage.
/// </summary>
public class CompanyPageUpdateButtonEntry : CellView
{
    public Button UpdateBtn;
    public override void SetData(VellerelScrollerData itemDetails) {
        base.SetData(itemDetails);

        // The data must be a CompanyPageUpdateButtonData, or the cast throws.
        SetMethod(UpdateBtn, ((CompanyPageUpdateButtonData)itemDetails).UpdateAction);
    }
}
