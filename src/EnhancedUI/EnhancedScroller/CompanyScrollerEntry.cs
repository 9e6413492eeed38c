/*
 * Shows a company in its list cell by copying the title, image and description from a
 * CompanyScrollerData and giving the expand and open-page buttons that item's callbacks. SetMethod
 * clears earlier listeners first, so a cell shown again with another item runs only that item's
 * callbacks.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EnhancedUI.EnhancedScroller
{
	/// <summary>
	/// This cell view will show a single data element
	/// </summary>
	public class CompanyScrollerEntry : CellView
	{
		#region TextProperties

		public Text TitleTxt;
		public Image CompanyImage;
		public GameObject TitleBackground;

		public GameObject ExpandParent;
		public Text DescriptionTxt;
		public Button ExpandBtn;
		public Button OpenCompanyPageBtn;
		#endregion

		/// <summary>
		/// Any other data type makes these casts throw InvalidCastException.
		/// </summary>
		public override void SetData(VellerelScrollerData itemDetails)
		{
			base.SetData(itemDetails);

			TitleTxt.text = ((CompanyScrollerData)itemDetails).TitleTxt;
			CompanyImage.sprite = ((CompanyScrollerData)itemDetails).CompanySprite;
			DescriptionTxt.text = ((CompanyScrollerData)itemDetails).DescriptionTxt;

			SetMethod(ExpandBtn, ((CompanyScrollerData)itemDetails).ExpandAction);
			SetMethod(OpenCompanyPageBtn, ((CompanyScrollerData)itemDetails).OpenCompanyPageAction);
		}
	}
}
