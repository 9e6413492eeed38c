using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace EnhancedUI.EnhancedScroller
{
    /// <summary>
    /// Base class for the cell views. The cell view derives from EnhancedScrollerCellView and
    /// displays the underlying data.
    /// </summary>
    public abstract class CellView : EnhancedScrollerCellView
    {
        /// <summary>
        /// Data holds the item from the latest SetData call.
        /// </summary>
        public VellerelScrollerData Data;

        public float Size = 100f;

        /// <summary>
        /// Delegate called when the cell's button is clicked
        /// </summary>
        public CellButtonTextClickedDelegate OnClick;


        #region Example 2 Members
        /// <summary>
        /// Responds to a button click by passing its value back to the delegate
        /// </summary>
        /// <param name="value"></param>
        public void CellButtonTextOnClick(string value)
        {
            // Cells without a listener ignore clicks.
            if (OnClick != null)
            {
                OnClick(value);
            }
        }
        #endregion
        #region Example 3 Members

        /// <summary>
        /// Subclasses call this first, so Data is set before they cast the item to their own type.
        /// </summary>
        public virtual void SetData(VellerelScrollerData itemDetails)
        {
            Data = itemDetails;
        }

        #endregion

        #region SetData()

        public void SetMethod(Button button, UnityAction action)
        {
            if (button == null)
            {
                return;
            }

            // The scroller reuses cell views for other items. Clearing the listeners stops a
            // reused cell from also running the previous item's action.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(action);
        }

        public void SetMethod(Toggle toggle, UnityAction<bool> action)
        {
            // The toggle listeners are cleared for the same reuse reason.
            toggle.onValueChanged.RemoveAllListeners();
            toggle.onValueChanged.AddListener(action);
        }

        protected string GetFieldData(InputField field)
        {
            return field.text;
        }
        #endregion

        public delegate void CellButtonTextClickedDelegate(string value);
    }
}
