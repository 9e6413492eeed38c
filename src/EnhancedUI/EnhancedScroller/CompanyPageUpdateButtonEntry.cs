/*
 * Binds the cell's update button to the data item's UpdateCompanyData callback. SetMethod first
 * clears any listener left from an item this cell showed earlier.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EnhancedUI.EnhancedScroller
{
	public class CompanyPageUpdateButtonEntry : CellView
    {
		#region ButtonProperties

		public Button UpdateCompanyData;

		#endregion

        public override void SetData(VellerelScrollerData itemDetails)
		{
			base.SetData(itemDetails);

			SetMethod(UpdateCompanyData, ((CompanyPageUpdateButtonData)itemDetails).UpdateCompanyData);
		}
	}
}
