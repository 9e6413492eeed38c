/*
 * Click handler that raises the event signalling readiness to change scene.
 */
using UnityEngine;

public class LeaveTourBehaviour : MonoBehaviour {

    public void OnClick() {
        EventManager.Instance.TriggerEvent(new ReadyToChangeSceneEvent());
    }
}
