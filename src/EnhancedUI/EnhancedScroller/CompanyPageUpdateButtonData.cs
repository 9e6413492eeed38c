/*
 * Holds the company record, an edit flag and the callback that the page's update button runs.
 */
using UnityEngine;
using UnityEngine.Events;

namespace EnhancedUI.EnhancedScroller
{
	public class CompanyPageUpdateButtonData : VellerelScrollerData
	{
		public CompanyData CompanyData;

		public bool EditFieldsActive;
		public UnityAction UpdateCompanyData;
	}
}
