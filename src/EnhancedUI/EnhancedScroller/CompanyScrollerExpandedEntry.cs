/*
 * Fills the expanded company cell from a CompanyScrollerExpandedData with the title, image and
 * description. The expand and open-page buttons have their earlier listeners cleared before the
 * item's callbacks are added.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EnhancedUI.EnhancedScroller
{
    public class CompanyScrollerExpandedEntry : CellView
    {
        #region TextProperties
        public Text TitleTxt;
        public Image CompanySprite;
        public GameObject TitleBackground;
        public Text DescriptionTxt;
        public Button ExpandBtn;
        public Button OpenCompanyPageAction;
        #endregion

        /// <summary>
        /// Any other data type makes the casts throw InvalidCastException.
        /// </summary>
        public override void SetData(VellerelScrollerData itemDetails)
        {
            base.SetData(itemDetails);

            TitleTxt.text = ((CompanyScrollerExpandedData)itemDetails).TitleTxt;
            CompanySprite.sprite = ((CompanyScrollerExpandedData)itemDetails).CompanySprite;
            DescriptionTxt.text = ((CompanyScrollerExpandedData)itemDetails).DescriptionTxt;            

            SetMethod(ExpandBtn, ((CompanyScrollerExpandedData)itemDetails).ExpandAction);
            SetMethod(OpenCompanyPageAction, ((CompanyScrollerExpandedData)itemDetails).OpenCompanyPageAction);
        }
    }

}
