using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using System;
using UnityEngine.Events;

/// <summary>
/// Like VellerelScroller but only for tours in the companypage
/// </summary>
public class CompanyPageScroller : IEnhancedScrollerDelegate
{
    private readonly EnhancedScroller                   m_Scroller;
    private readonly List<VellerelScrollerData>             m_Data = new List<VellerelScrollerData>();
    private EnhancedScrollerCellView                    m_TourEntryCellView;
    private EnhancedScrollerCellView                    m_ExpandedTourEntryCellView;
    private EnhancedScrollerCellView                    m_CompanyEntryCellView;
    private EnhancedScrollerCellView                    m_ExpandedCompanyEntryCellView;
    public CompanyPageScroller(EnhancedScroller enhancedScroller) {
        // Same setup as VellerelScroller; only company page tours and the update button are handled.
        m_Scroller = enhancedScroller;
        m_Scroller.Delegate = this;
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
        // Unlike VellerelScroller, no callback runs when the tween ends, so recycled views are not
        // cleared afterwards.
        m_Scroller.JumpToDataIndex(index, scrollerOffset, tweenTime: tweenTime, tweenType: EnhancedScroller.TweenType.easeInQuad); 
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
        m_Data.Remove(item);
    }

    public void RemoveAllItems() {
        m_Data.Clear();
        // Recycled views are cleared before ClearAll, and no scroll position is saved.
        m_Scroller.ClearRecycled();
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
        m_Scroller.JumpToDataIndex(index);
    }

    public void SetLoop(bool loop) {
        m_Scroller.Loop = loop;
    }

    public int GetNumberOfCells(EnhancedScroller scroller) {
        return m_Data.Count;
    }

    public float GetCellViewSize(EnhancedScroller scroller,int dataIndex) {
        return m_Data[dataIndex].Size;
    }

    /// <summary>
    /// Executable function from EnhancedScroller interface. Gets cell at dataIndex from Scroller. Here it is used to pass property.
    /// </summary>
    /// <param name="dataIndex"></param>
    /// <param name="cellIndex"></param>
    /// <returns></returns>
    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) {
        // Recycled views are not cleared here, so views may be reused and depend on SetData to
        // refresh every field.
        CellView cellView = null;
        // Only these two exact data types produce a view; any other gives null.
        if(m_Data[dataIndex].GetType() == typeof(CompanyPageScrollerData)) {
            cellView = (CompanyPageScrollerEntry) scroller.GetCellView(m_Data[dataIndex].CellView);
        }
        if(m_Data[dataIndex].GetType() == typeof(CompanyPageUpdateButtonData)) {
            cellView = (CompanyPageUpdateButtonEntry) scroller.GetCellView(m_Data[dataIndex].CellView);
        }
        return cellView;
    }

    private void CellViewVisibilityChanged(EnhancedScrollerCellView cellView) {
        // Ignores visibility events once the data list is empty.
        if(m_Data.Count > 0) {
            if (cellView.active) {
            if(cellView.GetType() == typeof(CompanyPageScrollerEntry)) {
                ((CompanyPageScrollerEntry)cellView).SetData(m_Data[cellView.dataIndex]);
            }
            if(cellView.GetType() == typeof(CompanyPageUpdateButtonEntry)) {
                ((CompanyPageUpdateButtonEntry)cellView).SetData(m_Data[cellView.dataIndex]);
            }
            }
        }
    }
}
