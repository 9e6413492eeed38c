using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Sets the slider back to 0 when the pointer goes up, so it acts as a spring-back control.
/// </summary>
public class SliderMouseReleaseReset : MonoBehaviour, IPointerUpHandler {
    private Slider slider;

    public void OnPointerUp(PointerEventData eventData) {
        // Stops the slider from being interpolated while dragging and furthermore resets the slider as soon as the mouse button is released
        slider.value = 0;
    }

    private void Awake() {
        // Needs a Slider on the same object; without one OnPointerUp throws.
        slider = GetComponent<Slider>();
    }
}
