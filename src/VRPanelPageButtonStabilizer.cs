/*
 * Makes the button's Rigidbody kinematic for five frame-durations, for example 0.1 s at a 0.02 s
 * delta, and then releases it. The object must have a Rigidbody.
 */
using UnityEngine;

public class VRPanelPageButtonStabilizer : MonoBehaviour
{
    Rigidbody rb;

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }
    public void StabilizeButton()
    {
        rb.isKinematic = true;
        Invoke("RemoveKinematic", Time.deltaTime * 5);
    }

    private void RemoveKinematic()
    {
        rb.isKinematic = false;
    }
}
