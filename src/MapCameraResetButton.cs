/*
 * Sends a ResetMapCameraLocationEvent when OnMapCameraReset is invoked.
 */
using UnityEngine;

public class MapCameraResetButton : MonoBehaviour
{
    public void OnMapCameraReset()
    {
        EventManager.Instance.TriggerEvent(new ResetMapCameraLocationEvent());
    }
}
