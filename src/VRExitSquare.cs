/*
 * Fades a shader blend on the object while it is gazed at. _Blend rises by the frame time each
 * frame and drops back to 0 when the gaze leaves. After about one second of continuous gaze the
 * value reaches 1 and a scene-change event is raised.
 */
using UnityEngine;

public class VRExitSquare : MonoBehaviour
{
    MeshRenderer renderer;
    float inversionValue;
    bool onGaze;

    void Awake()
    {
        renderer = GetComponent<MeshRenderer>();
    }

    public void OnGazeEnter()
    {
        onGaze = true;
    }
    public void OnGazeExit()
    {
        onGaze = false;
        ResetInversion();
    }

    void ResetInversion()
    {
        inversionValue = 0;
        SetInversion(inversionValue);
    }

    void Update()
    {
        if(onGaze)
        {
            inversionValue += Time.deltaTime;
            SetInversion(inversionValue);
        }

        // This check sits outside the gaze block, so the event is raised on every frame while the
        // value stays at 1 or above, until the gaze exits.
        if(inversionValue >= 1)
        {
            EventManager.Instance.TriggerEvent(new ReadyToChangeSceneEvent());
        }
    }

    void SetInversion(float value)
    {
        renderer.material.SetFloat("_Blend", value);
    }
}
