/*
 * Wraps a zoom bar transform, finding its increase button, decrease button and percentage text by
 * child name, and lets callers attach click actions, show or hide the bar, and set the shown
 * percentage. Those three children must exist, or the constructor throws.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ZoomBar {

    private Transform zoomBarTransform;
    private Button zoomInButton;
    private Button zoomOutButton;
    private Text percentText;

    public ZoomBar(Transform zoomBarTransform)
    {
        this.zoomBarTransform = zoomBarTransform;
        zoomInButton = zoomBarTransform.Find("IncreaseButton").GetComponent<Button>();
        zoomOutButton = zoomBarTransform.Find("DecreaseButton").GetComponent<Button>();
        percentText = zoomBarTransform.Find("Percentage").GetComponent<Text>();
    }

    public void SetZoomInAction(UnityAction zoomInAction)
    {
        // Listeners accumulate, so setting the action twice runs both.
        zoomInButton.onClick.AddListener(zoomInAction);
    }

    public void SetZoomOutAction(UnityAction zoomOutAction)
    {
        zoomOutButton.onClick.AddListener(zoomOutAction);
    }

    public void SetActive(bool value)
    {
        zoomBarTransform.gameObject.SetActive(value);
    }

    public void ChangeZoomText(int zoomPercentage)
    {
        // For example, 150 shows "150%".
        percentText.text = zoomPercentage + "%";
    }
}
