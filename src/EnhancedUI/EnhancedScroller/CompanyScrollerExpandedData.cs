/*
 * Holds the same fields as CompanyScrollerData, as a separate type that the expanded company cell
 * casts to.
 */
using UnityEngine;
using UnityEngine.Events;

namespace EnhancedUI.EnhancedScroller
{
	public class CompanyScrollerExpandedData : VellerelScrollerData
	{
		public string TitleTxt;
		public Sprite CompanySprite;
		public string DescriptionTxt;
		public UnityAction ExpandAction;
		public UnityAction OpenCompanyPageAction;

	}
}
