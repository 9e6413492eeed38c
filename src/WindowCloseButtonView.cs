using System;
using UnityEngine;
using Leap.Unity.Interaction;

/// <summary>
/// Close button of a VR window; raises CloseButtonPressed when its Leap button is pressed.
/// </summary>
public class WindowCloseButtonView : MonoBehaviour
{
    public Action CloseButtonPressed;

    private void Awake()
    {
        GetComponent<InteractionButton>().OnPress += OnPress;
    }

    private void OnPress()
    {
        if (CloseButtonPressed != null)
        {
            CloseButtonPressed();
        }
    }
}
