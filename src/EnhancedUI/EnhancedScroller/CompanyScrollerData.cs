/*
 * Holds a collapsed company list cell's title, image, description and the callbacks for its expand
 * and open-page buttons.
 */
using UnityEngine;
using UnityEngine.Events;

namespace EnhancedUI.EnhancedScroller
{
	public class CompanyScrollerData : VellerelScrollerData
	{
		public string TitleTxt;
		public Sprite CompanySprite;
		public string DescriptionTxt;
		public UnityAction ExpandAction;
		public UnityAction OpenCompanyPageAction;
	}
}
