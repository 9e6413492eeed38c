using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using UnityEngine;

/// <summary>
/// Simple back-end for VellerelScroller. Uses EnhancedScroller as library.
/// Most methods should be as segregated as possible from EnhancedScroller library
/// in order to avoid having to learn or mess around with other library features.
/// </summary>
public class VellerelScroller : IEnhancedScrollerDelegate {

    /// <summary>
    /// VellerelScroller targets this.
    /// </summary>
    private readonly EnhancedScroller                   m_Scroller;
    /// <summary>
    /// Stores data and is used as reference for instantiating.
    /// </summary>
    private readonly List<VellerelScrollerData>             m_Data = new List<VellerelScrollerData>();
    private EnhancedScrollerCellView                    m_TourEntryCellView;
    private EnhancedScrollerCellView                    m_ExpandedTourEntryCellView;
    private EnhancedScrollerCellView                    m_CompanyEntryCellView;
    private EnhancedScrollerCellView                    m_ExpandedCompanyEntryCellView;

    /// <summary>
    /// Scroll position captured by RemoveAllItems so MoveToPrevScrollerPos can return to it after
    /// the list is rebuilt.
    /// </summary>
    private float m_PrevScrollerPos = 0f;

    /// <summary>
    /// Constructor with EnhancedScroller input.
    /// </summary>
    /// <param name="enhancedScroller"></param>
    public VellerelScroller(EnhancedScroller enhancedScroller) {
        // The scroller asks this object for cell count, sizes and views, so m_Data must be filled
        // before Reload is called.
        m_Scroller = enhancedScroller;
        m_Scroller.Delegate = this;
        // Cell contents are filled here on visibility change rather than in GetCellView, so
        // recycled views get fresh data every time they show.
        m_Scroller.cellViewVisibilityChanged = CellViewVisibilityChanged;
    }

    /// <summary>
    /// Passes forth to EnhancedScroller. Scroller immediatelly jumps to data object at index index.
    /// </summary>
    /// <param name="index"></param>
    public void GoToIndex(int index) {
        m_Scroller.JumpToDataIndex(index);
    }

    /// <summary>
    /// Like GoToIndex but with a slow scroll instead of immediate jump.
    /// </summary>
    /// <param name="index"></param>
    /// <param name="scrollerOffset"></param>
    /// <param name="tweenTime"></param>
    public void GoSmoothlyToIndex(int index, float scrollerOffset = 0f, float tweenTime = 0.6f) {
        // TweakPos runs once the tween ends, clearing recycled views and nudging the position so
        // visible cells are refreshed.
        m_Scroller.JumpToDataIndex(index, scrollerOffset, tweenTime: tweenTime, tweenType: EnhancedScroller.TweenType.easeInQuad, jumpComplete: TweakPos);
    }
    public void TweakPos() {
        ClearRecycled();
        // Adds 0.05 to the position, for example 120 becomes 120.05, which is small enough not to
        // be seen but makes the scroller update.
        m_Scroller.ScrollPosition = m_Scroller.ScrollPosition + 0.05f;
    }

    public void MoveToPrevScrollerPos() {
        m_Scroller.ScrollPosition = m_PrevScrollerPos;
    }

    /// <summary>
    /// Adds data item to data List and (optionally) refreshes VellerelScroller.
    /// </summary>
    /// <param name="item"></param>
    /// <param name="reload"></param>
    public void AddItem(VellerelScrollerData item, bool reload = false) {
        m_Data.Add(item);
        if(reload) {
            Reload();
        }
    }

    public void RemoveItem(VellerelScrollerData item) {
        // Only the data list changes; the scroller shows the old cells until Reload is called.
        m_Data.Remove(item);
    }

    public void RemoveAllItems() {
        // Position is saved before clearing, because ClearAll resets the view.
        m_PrevScrollerPos = m_Scroller.ScrollPosition;
        m_Data.Clear();
        m_Scroller.ClearAll();
    }

    public void Clear() {
        m_Scroller.ClearAll();
    }

    public void ClearRecycled() {
        m_Scroller.ClearRecycled();
    }

    public void Reload() {
        m_Scroller.ReloadData();
    }
    public void Reload(int index) {
        m_Scroller.ReloadData();
        // The reload comes first so the jump is measured against the new cell sizes.
        m_Scroller.JumpToDataIndex(index);
    }

    public int GetDataCount() {
        return m_Data.Count;
    }

    public void SetLoop(bool loop) {
        m_Scroller.Loop = loop;
    }

    /// <summary>
    /// Unlike RemoveAllItems, this leaves the scroller's views and saved position untouched.
    /// </summary>
    public void WipeData() {
        m_Data.Clear();
    }

    /// <summary>
    /// Executable function from EnhancedScroller interface. Returns number of cells.
    /// </summary>
    /// <param name="scroller"></param>
    /// <returns></returns>
    public int GetNumberOfCells(EnhancedScroller scroller) {
        return m_Data.Count;
    }
    /// <summary>
    /// Executable function from EnhancedScroller interface. Gets size of cell depending on input.
    /// </summary>
    /// <param name="dataIndex"></param>
    /// <returns></returns>
    public float GetCellViewSize(EnhancedScroller scroller,int dataIndex) {
        // Each item carries its own size, so expanded and collapsed entries can differ in height
        // within one list.
        return m_Data[dataIndex].Size;
    }
    /// <summary>
    /// Executable function from EnhancedScroller interface. Gets cell at dataIndex from Scroller.
    /// </summary>
    /// <param name="dataIndex"></param>
    /// <param name="cellIndex"></param>
    /// <returns></returns>
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) {
        // Recycled views are discarded on every request, so each cell is a new or active view and
        // never a reused one.
        ClearRecycled();
        CellView cellView = null;
        // Exact type match: a subclass of a listed data type gets no view, and null is returned.
        if(m_Data[dataIndex].GetType() == typeof(TourScrollerData)) {
            cellView = (TourScrollerEntry) scroller.GetCellView(m_Data[dataIndex].CellView);
        }
        if(m_Data[dataIndex].GetType() == typeof(TourScrollerExpandedData)) {
            cellView = (TourScrollerExpandedEntry) scroller.GetCellView(m_Data[dataIndex].CellView);
        }
        if(m_Data[dataIndex].GetType() == typeof(CompanyScrollerData)) {
            cellView = (CompanyScrollerEntry) scroller.GetCellView(m_Data[dataIndex].CellView);
        }
        if(m_Data[dataIndex].GetType() == typeof(CompanyScrollerExpandedData)) {
            cellView = (CompanyScrollerExpandedEntry) scroller.GetCellView(m_Data[dataIndex].CellView);
        }
        if(m_Data[dataIndex].GetType() == typeof(EnhancedUI.EnhancedScroller.CompanyPageScrollerData)) {
            cellView = (EnhancedUI.EnhancedScroller.CompanyPageScrollerEntry) scroller.GetCellView(m_Data[dataIndex].CellView);
        }
        if(m_Data[dataIndex].GetType() == typeof(EnhancedUI.EnhancedScroller.CompanyPageUpdateButtonData)) {
            cellView = (EnhancedUI.EnhancedScroller.CompanyPageUpdateButtonEntry) scroller.GetCellView(m_Data[dataIndex].CellView);
        }
        if(m_Data[dataIndex].GetType() == typeof(SearchResultTitleData)) {
            cellView = (SearchResultTitleEntry) scroller.GetCellView(m_Data[dataIndex].CellView);
        }
        return cellView;
    }

    private void CellViewVisibilityChanged(EnhancedScrollerCellView cellView) {
        // Guards against visibility events that arrive after the data list has been emptied.
        if(m_Data.Count > 0) {
            if (cellView.active) {
            // The view type is matched exactly, and the data at the same index must be the type
            // that view's SetData casts to.
            if(cellView.GetType() == typeof(TourScrollerEntry)) {
                ((TourScrollerEntry)cellView).SetData(m_Data[cellView.dataIndex]);
            }
            if(cellView.GetType() == typeof(TourScrollerExpandedEntry)) {
                ((TourScrollerExpandedEntry)cellView).SetData(m_Data[cellView.dataIndex]);
            }
            if(cellView.GetType() == typeof(CompanyScrollerEntry)) {
                ((CompanyScrollerEntry)cellView).SetData(m_Data[cellView.dataIndex]);
            }
            if(cellView.GetType() == typeof(CompanyScrollerExpandedEntry)) {
                ((CompanyScrollerExpandedEntry)cellView).SetData(m_Data[cellView.dataIndex]);
            }
            if(cellView.GetType() == typeof(EnhancedUI.EnhancedScroller.CompanyPageScrollerEntry)) {
                ((EnhancedUI.EnhancedScroller.CompanyPageScrollerEntry)cellView).SetData(m_Data[cellView.dataIndex]);
            }
            if(cellView.GetType() == typeof(EnhancedUI.EnhancedScroller.CompanyPageUpdateButtonEntry)) {
                ((EnhancedUI.EnhancedScroller.CompanyPageUpdateButtonEntry)cellView).SetData(m_Data[cellView.dataIndex]);
            }
            if(cellView.GetType() == typeof(SearchResultTitleEntry)) {
                ((SearchResultTitleEntry)cellView).SetData(m_Data[cellView.dataIndex]);
            }
            }
        }
    }
}
