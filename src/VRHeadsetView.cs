/*
 * Relays events to the arrow animation shown in the headset. The constructor finds the animation
 * on the main camera's ArrowAnimationCanvas child and subscribes to the events. Pointer toggles
 * switch the animation on or off, and each sent laser beam updates its direction.
 */
using UnityEngine;

public class VRHeadsetView
{
    #region Private Fields

    // The UI arrow animation that is shown when an UI button is aimed at
    private ArrowAnimationBehaviour arrowAnimationBehaviour;

    #endregion

    public VRHeadsetView()
    {
        arrowAnimationBehaviour = Camera.main.transform.Find("ArrowAnimationCanvas").GetComponent<ArrowAnimationBehaviour>();
        AddEvents();
    }

    private void AddEvents()
    {
        EventManager.Instance.AddListener<MousePointerButtonToggledEvent>(OnMousePointerButtonToggledEvent);
        EventManager.Instance.AddListener<LaserBeamSentEvent>(OnLaserBeamSentEvent);
    }

    private void OnMousePointerButtonToggledEvent(MousePointerButtonToggledEvent e)
    {
        arrowAnimationBehaviour.Toggle(e.Toggled);
    }

    private void OnLaserBeamSentEvent(LaserBeamSentEvent e)
    {
        arrowAnimationBehaviour.SetLaserDirection(e.BeamDirection);
    }
}
