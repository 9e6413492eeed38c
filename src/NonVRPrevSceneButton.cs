/*
 * Raises a GoToPreviousSceneEvent through the EventManager singleton when the back button handler
 * is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NonVRPrevSceneButton : MonoBehaviour
{
    public void OnBackbuttonPressed()
    {
        EventManager.Instance.TriggerEvent(new GoToPreviousSceneEvent());
    }
}
