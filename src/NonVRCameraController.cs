using UnityEngine;

/// <summary>
/// Controls the screen camera when the app is in non-vr mode.
/// </summary>
public class NonVRCameraController : MonoBehaviour
{
    public Transform CameraTransform { get; set; }

    private Camera nonVRCamera;

    private Vector2 nonVRInputDelta;
    private Vector2 negativeSpeed;
    private float cameraSpeed;

    /// <summary>
    /// Sets the speed of the inertia movement naturally decreases after rotation
    /// </summary>
    private float negativeSpeedFactor = 2;

    private void Awake()
    {
        CameraTransform = transform;
        nonVRCamera = GetComponent<Camera>();
        cameraSpeed = 2.0f;
    }

    /// <summary>
    /// Eases the rotation out: each frame adds a fixed opposite step until the remainder is smaller
    /// than the step, then stops.
    /// </summary>
    private void Update()
    {
        if (nonVRInputDelta.magnitude > 0)
        {
            if (negativeSpeed.magnitude > nonVRInputDelta.magnitude)
            {
                nonVRInputDelta = Vector2.zero;
                return;
            }
            nonVRInputDelta += negativeSpeed;
            RotateCamera();
        }
    }

    private void RotateCamera()
    {
        RotateHorizontally(nonVRInputDelta.x);
        RotateVertically(-nonVRInputDelta.y);
    }

    public void RotateCamera(Vector2 nonVRInputDelta)
    {
        this.nonVRInputDelta = nonVRInputDelta;
        // Step is a fixed share of the initial delta; with the default 0.02 s fixed step and
        // factor 2, it is 4%, so rotation stops after about 25 frames.
        negativeSpeed = -this.nonVRInputDelta * Time.fixedDeltaTime * negativeSpeedFactor;
    }

    private void RotateHorizontally(float horizontalInput)
    {
        // Rotates about world up, scaled by cameraSpeed.
        CameraTransform.Rotate(Vector3.up, (horizontalInput) * cameraSpeed, Space.World);
    }

    private void RotateVertically(float verticalInput)
    {
        Transform cameraTransformCached= CameraTransform;
        cameraTransformCached.Rotate(transform.right, verticalInput * cameraSpeed, Space.World);

        // We need to revert the rotation if user goes past the right angle to avoid upside down rotation. 
        // Checking the dot product between our up vector and world up (which is aproximately equals to cos angle between two vectors)
        // to avoid complex sign calculations
        if (Vector3.Dot(cameraTransformCached.up, Vector3.up) < 0)
        {
			cameraTransformCached.Rotate(transform.right, -verticalInput * cameraSpeed, Space.World);
        }
    }

    /// <summary>
    /// Zoom the camera, clamping the field of view
    /// </summary>
    public void Zoom(float fovChange)
    {
        // Applies only in non-VR or while split screen is active; otherwise the call does nothing.
        if (!PlatformConfigurator.Instance.ISVR || AppModes.Instance.SplitScreenIsActive())
        {
            float fieldOfView = nonVRCamera.fieldOfView + fovChange;
            // Field of view is clamped to 20 through 60 degrees; for example 55 plus 10 gives 60.
            if (fieldOfView > 60)
            {
                fieldOfView = 60;
            }
            else if (fieldOfView < 20)
            {
                fieldOfView = 20;
            }
            nonVRCamera.fieldOfView = fieldOfView;
        }
    }
}
