using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// This class will be given to the parent object of toggle
/// </summary>
public class DrawOptionToggle : MonoBehaviour, IPointerClickHandler
{
    public System.Action ToggleClicked;
    public System.Action<bool> ToggleValueChanged;

    [SerializeField] Toggle toggle;

    public bool IsOn => toggle.isOn;

    private void Awake()
    {
        toggle.onValueChanged.AddListener(OnToggleValueChanged);
    }

    private void OnToggleValueChanged(bool value)
    {
        ToggleValueChanged?.Invoke(value);
    }

    /// <summary>
    /// Fires on every click, even when the toggle value does not change, unlike ToggleValueChanged.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        ToggleClicked?.Invoke();
    }
}
