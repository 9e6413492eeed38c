/*
 * Moves a UI panel two levels above this handle by the pointer's per-frame drag delta. It then
 * clamps the panel's local position so it stays inside the parent canvas's rect.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragPanel : MonoBehaviour, IDragHandler
{
    private RectTransform m_DragPaneltransform;
    private RectTransform canvasRectTransform;
    private RectTransform m_titleBarRect;
    private Vector3 pos;

    private Vector3 minPosition;
    private Vector3 maxPosition;
    void Start()
    {
        // Expects the hierarchy panel, then title bar, then this object; the panel is the
        // grandparent and the title bar is the parent.
        m_DragPaneltransform = transform.parent.parent.GetComponent<RectTransform>();
        m_titleBarRect = transform.parent.GetComponent<RectTransform>();
        Canvas parentCanvas = GetComponentInParent<Canvas>();
        if(parentCanvas != null)
        {
            canvasRectTransform = parentCanvas.GetComponent<RectTransform>();
        }
        
    }

    public void OnDrag(PointerEventData eventData)
    {
        m_DragPaneltransform.position = m_DragPaneltransform.position + new Vector3(eventData.delta.x, eventData.delta.y);

        pos = m_DragPaneltransform.localPosition;
        //hardcode to limit the distance to move the UI
        if(canvasRectTransform != null)
        {
            // The limits are recomputed on every drag from the canvas and title-bar rects. If no
            // canvas was found in Start, they keep their default zero values.
            minPosition = canvasRectTransform.rect.min - m_titleBarRect.rect.min;
            maxPosition = canvasRectTransform.rect.max - m_titleBarRect.rect.max;
        }
        pos.x = Mathf.Clamp(m_DragPaneltransform.localPosition.x, minPosition.x, maxPosition.x);
        // Sets the upper y limit. With a canvas rect max y of 540 and a panel height of 400, it is
        // (1080 − 400) × 0.5 = 340. The lower limit adds that same 340 to twice minPosition.y.
        float height = (canvasRectTransform.rect.max.y * 2 - m_DragPaneltransform.sizeDelta.y) * 0.5f;
        pos.y = Mathf.Clamp(m_DragPaneltransform.localPosition.y, minPosition.y * 2 + height, height);
        m_DragPaneltransform.localPosition = pos;
    }
}
