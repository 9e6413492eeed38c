using UnityEngine;
using Leap.Unity.Interaction;

/// <summary>
/// Class to hold behavior for animating toggle
/// </summary>
public class VRToggleBehaviour : MonoBehaviour
{

    [SerializeField]
    GameObject untoggledDisplay;

    [SerializeField]
    GameObject toggledDisplay;

    /// <summary>
    /// Shows exactly one of the two displays; both must be assigned in the inspector.
    /// </summary>
    public void SetToggledDisplayActive(bool value)
    {
        untoggledDisplay.SetActive(!value);
        toggledDisplay.SetActive(value);
    }
}
