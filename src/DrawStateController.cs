/*
 * Turns clicks on the toolbar toggles into DrawToolState changes and controls the erase options
 * panel. Draw toggle changes send Drawing or the last chosen erase mode, the whole toggle switches
 * between whole and partial erasing, and clicks raise AnyToggleClicked so other option panels can
 * close. Listeners are added in Awake, before Start announces Drawing.
 */
using UnityEngine;

/// <summary>
/// This class is in charge of making different options for drawing and erasing
/// </summary>
public class DrawStateController : MonoBehaviour
{
    public System.Action<DrawToolState> DrawStateChanged;
    public System.Action AnyToggleClicked;

    [SerializeField] private DrawOptionToggle drawToggle;
    [SerializeField] private DrawOptionToggle eraseToggle;
    [SerializeField] private DrawOptionToggle wholeToggle;
    [SerializeField] private DrawOptionToggle partialToggle;
    [SerializeField] private DrawOptionToggle thicknessToggle;
    [SerializeField] private DrawOptionToggle colorToggle;
    [SerializeField] private GameObject erasingOptionsPanel;

    /// <summary>
    /// Last chosen erase mode, sent when the draw toggle turns off; starts as whole erase.
    /// </summary>
    private DrawToolState currentEraseState = DrawToolState.ErasingWhole;
    private bool eraseToggleActivated = false;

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
        drawToggle.ToggleValueChanged += OnDrawToggleChanged;
        drawToggle.ToggleClicked += () => AnyToggleClicked();

        eraseToggle.ToggleClicked += OnEraseToggleClicked;

        wholeToggle.ToggleValueChanged += OnWholeEraseToggleChanged;

        thicknessToggle.ToggleClicked += CloseEraseOptions;
        colorToggle.ToggleClicked += CloseEraseOptions;
    }

    private void OnEraseToggleClicked()
    {
        // Right after switching away from drawing, OnDrawToggleChanged has already shown the
        // panel, so the first erase click keeps it open and clears the flag; later clicks toggle
        // it.
        if (eraseToggleActivated)
        {
            erasingOptionsPanel.SetActive(eraseToggleActivated);
            eraseToggleActivated = false;
        }
        else
        {
            erasingOptionsPanel.SetActive(!erasingOptionsPanel.activeInHierarchy);
        }
        
        AnyToggleClicked();
    }

    private void OnWholeEraseToggleChanged(bool value)
    {
        currentEraseState = value ? DrawToolState.ErasingWhole : DrawToolState.ErasingPartial;
        DrawStateChanged(currentEraseState);
    }

    private void OnDrawToggleChanged(bool value)
    {
        DrawStateChanged(value ? DrawToolState.Drawing : currentEraseState);

        eraseToggleActivated = !value;

        // When drawing is open no need to see erase options
        erasingOptionsPanel.SetActive(!value);
    }
    
    public void CloseEraseOptions()
    {
        erasingOptionsPanel.SetActive(false);
    }
}
