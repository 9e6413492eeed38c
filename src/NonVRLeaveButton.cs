/*
 * Raises a LeavePanelOpeningEvent on the shared EventManager when the leave button's handler runs.
 */
using UnityEngine;

public class NonVRLeaveButton : MonoBehaviour
{
    public void OnLeaveButton()
    {
        EventManager.Instance.TriggerEvent(new LeavePanelOpeningEvent());
    }
}
