/*
 * Wraps a world-space panel for hand interaction: it finds its scroller, title, buttons and header
 * background, and exposes calls that move, rotate, scale and highlight the panel. It also sizes
 * the scroller's box collider to the page area. The constructor must find the named children under
 * the upper bar and a camera object named VRCamera, or the following GetComponent calls throw.
 */
using Leap.Unity.Interaction.Examples;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Leap.Unity.Interaction;
using TMPro;
using Leap.Unity.Animation;

public class VRPanelView : PanelView
{
    private InteractionScroller scroller;

    private InteractionButton backButton;
    private InteractionButton exitButton;

    private Image upperBarBackground;
    private TextMeshProUGUI titleText;
    private BoxCollider collider;

    private Transform panelTransform;
    private float currentScale;
    /// <summary>
    /// Only normal and highlighted are used below, for the header background.
    /// </summary>
    private ButtonColors colors = new ButtonColors()
    {
        normal = new Color(0, 0, 0, 0.8f),
        highlighted = new Color(0, 0.4f, 0.4f, 1f),
        pressed = new Color(0.6f, 1, 1, 1)
    };
    private float minScale = 0.2f;
    private float maxScale = 5f;


    public VRPanelView(GameObject panelViewObject) : base(panelViewObject)
    {
        scroller = panelViewObject.GetComponentInChildren<InteractionScroller>();
        titleText = upperBarRectTransform.Find("Text").GetComponent<TextMeshProUGUI>();
        backButton = upperBarRectTransform.Find("BackButton").GetComponent<InteractionButton>();
        exitButton = upperBarRectTransform.Find("ExitButton").GetComponent<InteractionButton>();
        upperBarBackground = upperBarRectTransform.Find("Background").GetComponent<Image>();
        collider = scroller.GetComponent<BoxCollider>();
        panelTransform = panelViewObject.transform;
        // The starting scale is read from the x axis alone, so uniform scale is assumed.
        currentScale = panelTransform.localScale.x;
        panelViewObject.GetComponent<Canvas>().worldCamera = GameObject.Find("VRCamera").GetComponent<Camera>();
    }

    public override float GetPageAreaHeight()
    {
        // The page area is the panel height minus the upper bar.
        return panelViewRectTransform.sizeDelta.y - upperBarRectTransform.sizeDelta.y;
    }

    public override void SetContentPage(PanelPage panelPage)
    {
        scroller.SetContentPage(panelPage.GetRectTransform());
    }

    public override void SetPanelTitle(string text)
    {
        titleText.text = text;
    }

    public override void AddBackButtonListener(UnityAction onClick)
    {
        // Each call adds another subscription, so calling twice runs the action twice per press.
        backButton.OnPress += onClick.Invoke;
    }

    public override void AddExitButtonListener(UnityAction onClick)
    {
        exitButton.OnPress += onClick.Invoke;
    }

    public override void DisableBackButton()
    {
        backButton.gameObject.SetActive(false);
    }

    public void SetCollider(Vector2 size_delta)
    {
        // The collider's top edge sits at y 0 and it runs downward, trimmed by 0.05 at the bottom;
        // for example, a height of 1 gives size 0.95 and centre -0.475, spanning 0 to -0.95.
        collider.size = new Vector3(size_delta.x, size_delta.y - .05f, 1f);
        collider.center = new Vector3(size_delta.x * .5f, -size_delta.y * 0.5f + .025f, 1f);
    }

    public void UpdateScrollerHeight()
    {
        scroller.UpdateHeight();
    }

    public void MoveXY(Vector3 point, Vector3 axis, float angle)
    {
        // Rotates about the given point and axis by twenty times the input angle, in degrees.
        panelTransform.RotateAround(point, axis, 20 * angle);
    }
    public void MoveZ(float z, Vector3 point)
    {
        // Moves along the line from the point to the panel, so a positive z pushes the panel away
        // and a negative z pulls it closer.
        Vector3 distanceFromTarget = panelTransform.position - point;
        panelTransform.position = panelTransform.position + distanceFromTarget.normalized * z;
    }
    public void Scale(float scaleAmount)
    {
        // The scale stays between 0.2 and 5; for example, 4.9 plus 0.3 stays at 5.
        currentScale = Mathf.Clamp(currentScale + scaleAmount, minScale, maxScale);
        panelTransform.localScale = currentScale * Vector3.one;
    }
    public float GetCurrentScale()
    {
        return currentScale;
    }
    public void SetHighlight(bool value)
    {
        upperBarBackground.color = value ? colors.highlighted : colors.normal;
    }

    public Transform GetTransform()
    {
        return panelTransform;
    }
}
