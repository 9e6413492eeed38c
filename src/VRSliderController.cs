/*
 * Turns a Leap InteractionSlider into continuous input. While pressed, it invokes every frame the
 * subscribers that match the slider's type, passing the last reported slide values. On release it
 * stops and sets both slider values to zero. Press, release and slide callbacks are public for
 * wiring to the slider, and other code subscribes through the Add methods.
 */
using UnityEngine;
using Leap.Unity.Interaction;

public class VRSliderController : MonoBehaviour
{
    [SerializeField] private InteractionSlider slider;

    private System.Action<Vector3> MultiDimensionalSlideEvent;
    private System.Action<float> HorizontalSlideEvent;
    private System.Action<float> VerticalSlideEvent;

    private Vector2 directions;

    private bool pressing;
    // Update is called once per frame
    void Update()
    {
        if (pressing)
        {
            if (slider.sliderType == InteractionSlider.SliderType.TwoDimensional)
            {
                // The Vector2 converts implicitly to a Vector3 with z = 0. At least one handler
                // for the slider's type must be added before it is pressed, because the delegate
                // is invoked without a null check.
                MultiDimensionalSlideEvent.Invoke(directions);
            }
            else if (slider.sliderType == InteractionSlider.SliderType.Horizontal)
            {
                HorizontalSlideEvent.Invoke(directions.x);
            }
            else if (slider.sliderType == InteractionSlider.SliderType.Vertical) 
            {
                VerticalSlideEvent.Invoke(directions.y);
            }
        }
    }

    public void OnPress()
    {
        pressing = true;
    }

    public void OnUnpress()
    {
        pressing = false;
        // Zeroes the slider's own values; directions is left as it is here.
        ResetSlider();
    }

    public void OnHorizontalSlide(float value)
    {
        // Stores only the latest value, which Update passes on every frame while pressed.
        directions.x = value;
    }

    public void OnVerticalSlide(float value)
    {
        directions.y = value;
    }

    private void ResetSlider()
    {
        slider.HorizontalSliderValue = 0;
        slider.VerticalSliderValue = 0;
    }

    public void AddTwoDimensionalSlideEvent(System.Action<Vector3> sliderEvent)
    {
        // Uses +=, so several handlers can be added and all of them run in the order they were
        // added.
        MultiDimensionalSlideEvent += sliderEvent;
    }

    public void AddHorizontalSlideEvent(System.Action<float> sliderEvent)
    {
        HorizontalSlideEvent += sliderEvent;
    }

    public void AddVerticalSlideEvent(System.Action<float> sliderEvent)
    {
        VerticalSlideEvent += sliderEvent;
    }
}
