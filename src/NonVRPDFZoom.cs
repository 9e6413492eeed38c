/*
 * Zooms a UI area through a fixed table of scale steps, driven either by a slider value used as a
 * table index or by step-up and step-down buttons. The current step index, zoomOption, is shared
 * by both paths and shown as a rounded percentage.
 */
using UnityEngine;
using UnityEngine.UI;

public class NonVRPDFZoom : MonoBehaviour
{
    [SerializeField]
    private RectTransform zoomArea;
    [SerializeField]
    private Text textField;

    /// <summary>
    /// Index 5 selects 1 in the table, so the view starts at 100%.
    /// </summary>
    private int zoomOption = 5;
    private float[] zoomValues = new float[] { 0.33f, 0.5f, 0.67f, 0.75f, 0.9f, 1, 1.1f, 1.25f, 1.5f, 1.75f, 2, 2.5f, 3 };

    /// <summary>
    /// The slider value is truncated to an index and must lie between 0 and 12.
    /// </summary>
    public void SetZoom(float sliderValue)
    {
        Zoom(sliderValue);
        UpdateText(sliderValue);
        // Reposition must run before the stored index is updated, because it divides by the old
        // step's factor; for example, with y 200 at option 5 and a slider value of 10, y becomes
        // 200 / 1 * 2 = 400.
        Reposition(sliderValue);
        SetZoomOption((int)sliderValue);
    }

    public void IncreaseZoom()
    {
        // Stops at the last step; for example, going from option 5 to 6 shows "110%".
        if (zoomOption < zoomValues.Length - 1)
        {
            SetZoomOption(zoomOption + 1);
            Zoom();
            UpdateText();
        }
    }

    private void SetZoomOption(int newZoomOption)
    {
        zoomOption = newZoomOption;
    }

    public void DecreaseZoom()
    {
        // Stops at the first step, so zoom never falls below 33%.
        if (zoomOption > 0)
        {
            SetZoomOption(zoomOption - 1);
            Zoom();
            UpdateText();
        }
    }

    private void Zoom(float value)
    {
        zoomArea.localScale = Vector3.one * zoomValues[(int)value];
    }


    private void Zoom()
    {
        zoomArea.localScale = Vector3.one * zoomValues[zoomOption];
    }

    private void UpdateText(float sliderValue)
    {
        textField.text = (Mathf.RoundToInt(zoomValues[(int)sliderValue] * 100)) + "%";
    }

    private void UpdateText()
    {
        textField.text = (Mathf.RoundToInt(zoomValues[zoomOption] * 100)) + "%";
    }

    private void Reposition(float sliderValue)
    {
        // Rescales the y offset by new/old zoom factor, so the same content stays in view.
        zoomArea.anchoredPosition = new Vector2(zoomArea.anchoredPosition.x, zoomArea.anchoredPosition.y / zoomValues[zoomOption] * zoomValues[(int)sliderValue]);
    }
}
