/*
 * Carries the heading text for a search result title cell.
 */
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    public class SearchResultTitleData : VellerelScrollerData
    {
        public string TitleTxt;
    }
}
