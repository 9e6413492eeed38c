/*
 * Keeps a button looking pressed while it is dragged. Awake saves its colors and builds a copy
 * whose normal and highlighted colors are the pressed color. OnDrag applies that copy, and
 * OnEndDrag restores the saved colors.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PressedColorKeeper : MonoBehaviour, IDragHandler, IEndDragHandler
{
    [SerializeField] Button button;

    private ColorBlock originalColors;
    private ColorBlock pressedColors;

    private void Awake()
    {
        originalColors = button.colors;
        SetPressedColors();
    }

    private void SetPressedColors()
    {
        pressedColors = originalColors;
        pressedColors.normalColor = originalColors.pressedColor;
        pressedColors.highlightedColor = originalColors.pressedColor;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        button.colors = originalColors;
    }

    public void OnDrag(PointerEventData eventData)
    {
        button.colors = pressedColors;
    }
}
