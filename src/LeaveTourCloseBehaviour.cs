/*
 * Click handler that raises the event for closing the leave panel.
 */
using UnityEngine;

public class LeaveTourCloseBehaviour : MonoBehaviour {

    public void OnClick() {
        EventManager.Instance.TriggerEvent(new LeavePanelClosingEvent());
    }
}
