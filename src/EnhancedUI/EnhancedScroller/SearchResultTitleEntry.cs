/*
 * Shows a search results heading by copying the data item's TitleTxt into the cell's text. Any
 * other data type makes the cast throw.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EnhancedUI.EnhancedScroller
{
    public class SearchResultTitleEntry : CellView
    {
        #region Variables
        public Text TitleTxt;
        #endregion

        public override void SetData(VellerelScrollerData itemDetails)
        {
            base.SetData(itemDetails);
            TitleTxt.text = ((SearchResultTitleData)itemDetails).TitleTxt;
        }
    }
}
