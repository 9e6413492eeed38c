/*
 * Click handler that raises an event asking for the user guide to open.
 */
using UnityEngine;

public class HelpButtonBehaviour : MonoBehaviour {

    public void OnClick() {
        EventManager.Instance.TriggerEvent(new UserGuideOpeningEvent());
    }
}
