/*
 * Carries one company page cell's data: the company record, whether edit controls show, the
 * callbacks its buttons and fields run, and the text typed into the name and about-us fields.
 */
using UnityEngine;
using UnityEngine.Events;

namespace EnhancedUI.EnhancedScroller
{
	public class CompanyPageScrollerData : VellerelScrollerData
	{
		public CompanyData CompanyData;

		public bool EditFieldsActive;
		public UnityAction OpenFileBrowserAndSaveLogo;
		public UnityAction OpenFileBrowserAndSaveCover;
		public UnityAction ShowSettingsPanel;
		public UnityAction SaveCompanyNameInputField;
		public UnityAction SaveCompanyAboutUsInputField;
		public Sprite CompanyLogoSprite;
		public string NameFromInput;
		public string AboutUsFromInput;
	}
}
