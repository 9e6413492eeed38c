/*
 * Drives a VR control panel that acts on whichever open panel is at the smallest angle. Open,
 * close and scene-change events keep a list of panels, and every frame the closest one is found.
 * When it changes, the title, zoom text, highlights and buttons are updated. Held buttons move or
 * scale the closest panel by steps times a slider-driven factor, while the back and close buttons
 * act on the current panel.
 */
using Leap.Unity.Interaction;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VRPanelControlBehaviour : MonoBehaviour
{
    [SerializeField]
    private Transform cameraTransform;
    [SerializeField]
    private InteractionButton leftButton;
    [SerializeField]
    private InteractionButton rightButton;
    [SerializeField]
    private InteractionButton upButton;
    [SerializeField]
    private InteractionButton downButton;
    [SerializeField]
    private InteractionButton forwardsButton;
    [SerializeField]
    private InteractionButton backwardsButton;
    [SerializeField]
    private InteractionButton scaleUpButton;
    [SerializeField]
    private InteractionButton scaleDownButton;
    [SerializeField]
    private InteractionSlider speedSlider;

    [SerializeField]
    private Text panelTitle;
    [SerializeField]
    private Text zoomText;
    [SerializeField]
    private InteractionButton backButton;
    [SerializeField]
    private InteractionButton closeButton;

    /// <summary>
    /// Filled by PanelOpenedEvent and emptied by close and scene-change events. It stays null until
    /// Initialize runs, so Update needs Initialize to have been called first.
    /// </summary>
    List<Panel> panelList;
    /// <summary>
    /// closestPanel is recomputed every frame, while currentPanel is updated only in
    /// SetCurrentPanel. Comparing the two therefore detects a change.
    /// </summary>
    Panel closestPanel;
    Panel currentPanel;

    Transform panelControlUITransform;
    string panelText;

    float speedScale = 1;
    float defaultAngularMovementSpeed = 0.01f;
    float defaultMovementSpeed = 0.005f;
    float defaultZoomSpeed = 0.005f;

    float minAngle;

    Vector3 rotationRightAxis;

    string defaultText = "No hotspot panel is open";

    /// <summary>
    /// Must run once before use. It creates the panel list, subscribes to events and buttons, and
    /// shows the default title and 100% zoom.
    /// </summary>
    public void Initialize()
    {
        panelList = new List<Panel>();

        panelControlUITransform = transform;

        panelText = defaultText;
        panelTitle.text = panelText;
        rotationRightAxis = Vector3.Cross(cameraTransform.forward, cameraTransform.up);
        AddEvents();

        SetBackButtonActivity();
        SetCloseButtonActivity();

        ChangeScaleText(1);
    }

    private void AddEvents()
    {
        EventManager.Instance.AddListener<PanelOpenedEvent>(OnPanelOpened);
        EventManager.Instance.AddListener<PanelClosedEvent>(OnPanelClosed);
        EventManager.Instance.AddListener<ChangeSceneEvent>(OnChangeSceneEvent);

        leftButton.OnPressHold += OnLeft;
        rightButton.OnPressHold += OnRight;
        upButton.OnPressHold += OnUp;
        downButton.OnPressHold += OnDown;
        forwardsButton.OnPressHold += OnForwards;
        backwardsButton.OnPressHold += OnBackwards;
        scaleUpButton.OnPressHold += OnScaleUp;
        scaleDownButton.OnPressHold += OnScaleDown;

        speedSlider.HorizontalSlideEvent += OnSpeedChange;

        backButton.OnPress += OnBackButton;
        closeButton.OnPress += OnCloseButton;
    }

    private void OnPanelOpened(PanelOpenedEvent e)
    {
        panelList.Add(e.OpenedPanel);
    }

    private void OnPanelClosed(PanelClosedEvent e)
    {
        panelList.Remove(e.ClosedPanel);
    }

    private void OnChangeSceneEvent(ChangeSceneEvent e)
    {
        panelList.Clear();
    }

    private void Update()
    {
        Survey();
    }

    private void Survey()
    {
        FindClosestPanel();

        if (currentPanel != closestPanel)
        {
            DispatchPanelChange();
        }
    }

    private void FindClosestPanel()
    {
        panelText = defaultText;
        // Starting at 360 lets the first panel with any smaller angle win. With strict less-than,
        // ties keep the earlier panel, and an empty list leaves closestPanel null.
        minAngle = 360;
        closestPanel = null;

        for (int i = 0; i < panelList.Count; i++)
        {
            // The second argument is this control object's position, not cameraTransform's.
            float angleWithRespectToCamera = MathManager.Instance.GetAngleWithRespectToCamera(panelList[i].GetView().GetPosition(), panelControlUITransform.position);

            if (angleWithRespectToCamera < minAngle)
            {
                minAngle = angleWithRespectToCamera;
                closestPanel = panelList[i];
            }
        }
    }
    private void DispatchPanelChange()
    {
        if (closestPanel != null)
        {
            ChangePanelName(closestPanel.PanelTitle);
            // The cast requires every tracked panel's view to be a VRPanelView; any other view
            // type throws InvalidCastException.
            ChangeScaleText(((VRPanelView)closestPanel.GetView()).GetCurrentScale());
        }
        else
        {
            ChangePanelName(defaultText);
            ChangeScaleText(1);
        }

        // ChangeHighlight must run before SetCurrentPanel, because it still needs the previous
        // currentPanel to switch that panel's highlight off.
        ChangeHighlight();
        SetCurrentPanel();
    }

    private void ChangeHighlight()
    {
        if (currentPanel != null)
        {
            ((VRPanelView)currentPanel.GetView()).SetHighlight(false);
        }

        if (closestPanel != null)
        {
            ((VRPanelView)closestPanel.GetView()).SetHighlight(true);
        }
    }

    private void SetCurrentPanel()
    {
        currentPanel = closestPanel;
        SetBackButtonActivity();
        SetCloseButtonActivity();
    }

    private void SetBackButtonActivity()
    {
        // The back button shows only for a current panel with more than one page.
        bool show = currentPanel!=null?currentPanel.GetPageCount()>1: false;
        backButton.gameObject.SetActive(show);
    }

    private void SetCloseButtonActivity()
    {
        closeButton.gameObject.SetActive(panelList.Count>0);
    }

    private void ChangePanelName(string name)
    {
        panelText = name;
        panelTitle.text = panelText;
    }

    private void ChangeScaleText(float scale)
    {
        // Example: scale 1.25 shows as 125%.
        zoomText.text = Mathf.RoundToInt(scale*100) + "%";
    }

    /// <summary>
    /// Passes the camera position, world up and a negative step to MoveXY, and OnRight passes a
    /// positive step. OnPressHold calls this repeatedly while the button is held, so each callback
    /// adds a step.
    /// </summary>
    private void OnLeft()
    {
        if (closestPanel != null)
        {
            ((VRPanelView)closestPanel.GetView()).MoveXY(cameraTransform.position, Vector3.up, -defaultAngularMovementSpeed * speedScale);
        }
    }

    private void OnRight()
    {
        if (closestPanel != null)
        {
            ((VRPanelView)closestPanel.GetView()).MoveXY(cameraTransform.position, Vector3.up, defaultAngularMovementSpeed * speedScale);
        }
    }

    /// <summary>
    /// Up and down use the panel's own right axis instead of world up, and up takes the negative
    /// step.
    /// </summary>
    private void OnUp()
    {
        if (closestPanel != null)
        {
            ((VRPanelView)closestPanel.GetView()).MoveXY(cameraTransform.position, ((VRPanelView)closestPanel.GetView()).GetTransform().right, -defaultAngularMovementSpeed * speedScale);
        }
    }

    private void OnDown()
    {
        if (closestPanel != null)
        {
            ((VRPanelView)closestPanel.GetView()).MoveXY(cameraTransform.position, ((VRPanelView)closestPanel.GetView()).GetTransform().right, defaultAngularMovementSpeed * speedScale);
        }
    }

    private void OnForwards()
    {
        if (closestPanel != null)
        {
            ((VRPanelView)closestPanel.GetView()).MoveZ(defaultMovementSpeed * speedScale, cameraTransform.position);
        }
    }

    private void OnBackwards()
    {
        if (closestPanel != null)
        {
            ((VRPanelView)closestPanel.GetView()).MoveZ(-defaultMovementSpeed * speedScale, cameraTransform.position);
        }
    }

    private void OnScaleUp()
    {
        if (closestPanel != null)
        {
            VRPanelView panelView = (VRPanelView) closestPanel.GetView();
            // The label is refreshed right after scaling, because Survey only updates it when the
            // closest panel changes.
            panelView.Scale(defaultZoomSpeed * speedScale);
            ChangeScaleText(panelView.GetCurrentScale());
        }
    }

    private void OnScaleDown()
    {
        if (closestPanel != null)
        {
            VRPanelView panelView = (VRPanelView)closestPanel.GetView();
            panelView.Scale(-defaultZoomSpeed * speedScale);
            ChangeScaleText(panelView.GetCurrentScale());
        }
    }

    private void OnSpeedChange(float sliderValue)
    {
        // Quadratic mapping: slider 0 gives 0.2, 0.5 gives 0.4 + 1.6 + 0.2 = 2.2, and 1 gives 1.6
        // + 3.2 + 0.2 = 5.0.
        speedScale = 1.6f * sliderValue * sliderValue + 3.2f * sliderValue + 0.2f;
    }

    private void OnBackButton()
    {
        currentPanel.OnBackButton();
    }
    private void OnCloseButton()
    {
        currentPanel.OnExitButton();
    }
}
