/*
 * Click handler that raises the event for closing the user guide.
 */
using UnityEngine;

public class UserGuideCloseButtonBehaviour : MonoBehaviour {

    public void OnClick() {
        EventManager.Instance.TriggerEvent(new UserGuideClosingEvent());
    }
}
