/*
 * Maps the draw and whole-erase toggles to a DrawToolState sent through DrawStateChanged,
 * announcing Drawing in Start after the listeners are added in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrawModeController : MonoBehaviour
{
    public System.Action<DrawToolState> DrawStateChanged;

    [SerializeField] private Toggle drawToggle;
    [SerializeField] private Toggle eraseToggle;
    [SerializeField] private Toggle wholeToggle;
    [SerializeField] private Toggle partialToggle;

    private void Awake()
    {
        AddEvents();
    }

    private void Start()
    {
        DrawStateChanged?.Invoke(DrawToolState.Drawing);
    }

    private void AddEvents()
    {
        drawToggle.onValueChanged.AddListener((value) => OnDrawToggleChanged(value));
        wholeToggle.onValueChanged.AddListener((value) => OnWholeToggleChanged(value));
    }

    private void OnDrawToggleChanged(bool value)
    {
        // Turning draw off picks the erase mode from wholeToggle, so erasing resumes as whole or
        // partial by that toggle's current state.
        if (value) DrawStateChanged(DrawToolState.Drawing);
        else DrawStateChanged(wholeToggle.isOn ? DrawToolState.ErasingWhole : DrawToolState.ErasingPartial);
    }

    private void OnWholeToggleChanged(bool value)
    {
        DrawStateChanged(value ? DrawToolState.ErasingWhole : DrawToolState.ErasingPartial);
    }

}
