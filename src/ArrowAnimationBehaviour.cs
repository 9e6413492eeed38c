using UnityEngine;

/// <summary>
/// The arrow canvas in front of the headset camera. It is shown while the desktop mouse pointer is
/// on and points the headset wearer along the desktop operator's beam.
/// </summary>
public class ArrowAnimationBehaviour : MonoBehaviour
{
    public void Toggle(bool value)
    {
        gameObject.SetActive(value);
    }

    /// <summary>
    /// Turns the canvas about its forward axis so the arrow, drawn pointing right, follows the beam
    /// direction as seen by the headset camera it hangs under.
    /// </summary>
    public void SetLaserDirection(Vector3 laserDirection)
    {
        Vector3 viewDirection = transform.parent.InverseTransformDirection(laserDirection);
        float angle = Mathf.Atan2(viewDirection.y, viewDirection.x) * Mathf.Rad2Deg;
        transform.localRotation = Quaternion.Euler(0f, 0f, angle);
    }
}
