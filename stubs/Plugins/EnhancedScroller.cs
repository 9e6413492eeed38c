// Stand-in for EnhancedScroller (EnhancedUI.EnhancedScroller): a vertical recycling list that asks its delegate for cell counts, sizes and views.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EnhancedUI.EnhancedScroller
{
    public delegate void CellViewVisibilityChangedDelegate(EnhancedScrollerCellView cellView);

    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);
        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    public class EnhancedScrollerCellView : MonoBehaviour
    {
        public string cellIdentifier;
        [NonSerialized] public int cellIndex;
        [NonSerialized] public int dataIndex;
        [NonSerialized] public bool active;
    }

    public class EnhancedScroller : MonoBehaviour
    {
        public enum TweenType { immediate, linear, easeInQuad }

        public IEnhancedScrollerDelegate Delegate;
        public CellViewVisibilityChangedDelegate cellViewVisibilityChanged;
        /// <summary>
        /// Looping here only wraps the scroll position modulo the total size, with no repeated
        /// cells, so cellIndex always equals dataIndex; EnhancedScroller loops by repeating its
        /// cell list, which gives cell indices beyond the data range.
        /// </summary>
        public bool Loop;

        private readonly List<EnhancedScrollerCellView> _activeCellViews = new List<EnhancedScrollerCellView>();
        private readonly List<EnhancedScrollerCellView> _recycledCellViews = new List<EnhancedScrollerCellView>();
        private readonly List<float> _cellSizes = new List<float>();
        private readonly List<float> _cellOffsets = new List<float>();
        private float _scrollPosition;
        private float _totalSize;

        /// <summary>
        /// Only vertical scrolling exists here, measured by the view's height and with no spacing
        /// or padding, unlike EnhancedScroller's direction, spacing and padding settings.
        /// </summary>
        public float ScrollRectSize { get { return ((RectTransform)transform).rect.height; } }

        public float ScrollSize { get { return Math.Max(0f, _totalSize - ScrollRectSize); } }

        public float ScrollPosition
        {
            get { return _scrollPosition; }
            set
            {
                if (Loop && _totalSize > 0f) _scrollPosition = ((value % _totalSize) + _totalSize) % _totalSize;
                else _scrollPosition = Mathf.Clamp(value, 0f, ScrollSize);
                RectTransform content = Container as RectTransform;
                // Moves the content by setting its anchored y directly, where EnhancedScroller
                // sets the ScrollRect's normalized position instead.
                if (content != transform && content != null) content.anchoredPosition = new Vector2(content.anchoredPosition.x, _scrollPosition);
                RefreshActive();
            }
        }

        private Transform Container
        {
            get
            {
                ScrollRect scrollRect = GetComponent<ScrollRect>();
                return scrollRect != null && scrollRect.content != null ? scrollRect.content : transform;
            }
        }

        public void ReloadData(float scrollPositionFactor = 0f)
        {
            while (_activeCellViews.Count > 0) Recycle(_activeCellViews[0]);
            _cellSizes.Clear();
            _cellOffsets.Clear();
            _totalSize = 0f;
            int count = Delegate.GetNumberOfCells(this);
            for (int i = 0; i < count; i++)
            {
                float size = Delegate.GetCellViewSize(this, i);
                _cellOffsets.Add(_totalSize);
                _cellSizes.Add(size);
                _totalSize += size;
            }
            ScrollPosition = scrollPositionFactor * ScrollSize;
        }

        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            EnhancedScrollerCellView cellView = _recycledCellViews.Find(v => v != null && v.cellIdentifier == cellPrefab.cellIdentifier);
            if (cellView != null)
            {
                _recycledCellViews.Remove(cellView);
                cellView.gameObject.SetActive(true);
                return cellView;
            }
            cellView = Instantiate(cellPrefab.gameObject).GetComponent<EnhancedScrollerCellView>();
            cellView.transform.SetParent(Container, false);
            return cellView;
        }

        /// <summary>
        /// useSpacing is ignored, and only immediate, linear and easeInQuad tweens exist, where
        /// EnhancedScroller offers many easing curves.
        /// </summary>
        public void JumpToDataIndex(int dataIndex, float scrollerOffset = 0f, float cellOffset = 0f, bool useSpacing = true,
            TweenType tweenType = TweenType.immediate, float tweenTime = 0f, Action jumpComplete = null)
        {
            float target = _cellOffsets[dataIndex] + cellOffset * _cellSizes[dataIndex] - scrollerOffset * ScrollRectSize;
            if (tweenType == TweenType.immediate || tweenTime <= 0f)
            {
                ScrollPosition = target;
                jumpComplete?.Invoke();
                return;
            }
            StartCoroutine(TweenPosition(tweenType, tweenTime, ScrollPosition, target, jumpComplete));
        }

        public void ClearAll()
        {
            foreach (EnhancedScrollerCellView cellView in _activeCellViews) Destroy(cellView.gameObject);
            _activeCellViews.Clear();
            ClearRecycled();
            _cellSizes.Clear();
            _cellOffsets.Clear();
            _totalSize = 0f;
            _scrollPosition = 0f;
        }

        public void ClearRecycled()
        {
            foreach (EnhancedScrollerCellView cellView in _recycledCellViews)
                if (cellView != null) Destroy(cellView.gameObject);
            _recycledCellViews.Clear();
        }

        private IEnumerator TweenPosition(TweenType tweenType, float time, float start, float end, Action jumpComplete)
        {
            float elapsed = 0f;
            while (elapsed < time)
            {
                float t = elapsed / time;
                if (tweenType == TweenType.easeInQuad) t = t * t;
                ScrollPosition = Mathf.Lerp(start, end, t);
                yield return null;
                elapsed += Time.deltaTime;
            }
            ScrollPosition = end;
            jumpComplete?.Invoke();
        }

        private void RefreshActive()
        {
            float viewStart = _scrollPosition;
            float viewEnd = _scrollPosition + ScrollRectSize;
            for (int i = _activeCellViews.Count - 1; i >= 0; i--)
            {
                EnhancedScrollerCellView cellView = _activeCellViews[i];
                if (cellView.dataIndex >= _cellSizes.Count || !IsVisible(cellView.dataIndex, viewStart, viewEnd)) Recycle(cellView);
            }
            for (int i = 0; i < _cellSizes.Count; i++)
            {
                if (!IsVisible(i, viewStart, viewEnd) || _activeCellViews.Exists(v => v.dataIndex == i)) continue;
                EnhancedScrollerCellView cellView = Delegate.GetCellView(this, i, i);
                cellView.dataIndex = i;
                cellView.cellIndex = i;
                cellView.active = true;
                RectTransform rect = cellView.transform as RectTransform;
                if (rect != null)
                {
                    rect.sizeDelta = new Vector2(rect.sizeDelta.x, _cellSizes[i]);
                    rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, -_cellOffsets[i]);
                }
                _activeCellViews.Add(cellView);
                cellViewVisibilityChanged?.Invoke(cellView);
            }
        }

        private bool IsVisible(int index, float viewStart, float viewEnd)
        {
            return _cellOffsets[index] < viewEnd && _cellOffsets[index] + _cellSizes[index] > viewStart;
        }

        private void Recycle(EnhancedScrollerCellView cellView)
        {
            _activeCellViews.Remove(cellView);
            cellView.active = false;
            cellView.gameObject.SetActive(false);
            _recycledCellViews.Add(cellView);
            cellViewVisibilityChanged?.Invoke(cellView);
        }
    }
}
