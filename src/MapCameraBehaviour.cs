/*
 * Moves and turns a map camera with momentum that fades frame by frame, and also offers direct
 * rotation, zoom and tweened moves. Input methods such as MoveByInteraction, RotateAroundRightAxis
 * and RotateAroundMapNormal only store speeds and per-frame damping steps, and Update applies and
 * shrinks them. Panning is clamped to the box from SetBounds or, with IgnoreBorders set, kept
 * within 50 units of the map. The transform from SetMapTransform supplies the map normal for
 * rotation and projection, so it must be set before the first Update.
 */
using UnityEngine;

public class MapCameraBehaviour : MonoBehaviour
{
    public bool IgnoreBorders { get; set; }
    public bool IsRotating { get; private set; }

    private Transform cameraTransform;
    private Transform mapTransform;
    private Vector3 velocity;
    private Vector3 dampingFactor;
    private Bounds bounds;
    private Vector3 minBounds, maxBounds;
    private Vector3 mapNormal;
    private float angularSpeedAroundFaceNormal;
    private float dampingFactorAroundFaceNormal;
    private float angularSpeedAroundRightAxis;
    private float dampingFactorAroundRightAxis;
    private float rotationDampingConstant;

    private void Awake()
    {
        cameraTransform = transform;
        rotationDampingConstant = 0.1f;
    }

    /// <summary>
    /// The velocity moves the camera before it is damped, and rotations apply before their speeds
    /// shrink, so a fresh input acts at full strength in its first frame.
    /// </summary>
    private void Update()
    {
        Move(velocity);
        DampMovement();
        UpdateRotationStatus();
        ApplyRotations();
        UpdateRotationSpeeds();
    }

    private void ApplyRotations()
    {
        RotateInRestrictions();
    }

    private void RotateInRestrictions()
    {
        cameraTransform.RotateAround(cameraTransform.position, mapTransform.forward, angularSpeedAroundFaceNormal);
        cameraTransform.RotateAround(cameraTransform.position, cameraTransform.right, angularSpeedAroundRightAxis);
    }

    private void UpdateRotationSpeeds()
    {
        UpdateARotationSpeed(ref angularSpeedAroundFaceNormal, dampingFactorAroundFaceNormal);
        UpdateARotationSpeed(ref angularSpeedAroundRightAxis, dampingFactorAroundRightAxis);
    }

    /// <summary>
    /// The step keeps the sign the speed had when it was set, so subtracting it moves the speed
    /// toward zero. A speed no larger than the step snaps to zero: 0.35 with a step of 0.1 gives
    /// 0.25, 0.15, 0.05, then 0.
    /// </summary>
    private void UpdateARotationSpeed(ref float rotationSpeed, float dampingFactor)
    {
        rotationSpeed = Mathf.Abs(rotationSpeed) > Mathf.Abs(dampingFactor) ? rotationSpeed - dampingFactor : 0;
    }

    private void UpdateRotationStatus()
    {
        IsRotating = (Mathf.Abs(angularSpeedAroundFaceNormal) >= 0.001f) || (Mathf.Abs(angularSpeedAroundRightAxis) >= 0.001f) || (Mathf.Abs(angularSpeedAroundFaceNormal) >= 0.001f);
    }

    public float GetFOV()
    {
        return GetComponent<Camera>().fieldOfView;
    }

    public void Zoom(float v)
    {
        cameraTransform.Translate(v * mapTransform.forward, Space.World);
    }

    private void Move(Vector3 movement)
    {
        RestrictMovementIfAtBoundary(movement);
    }

    private void RestrictMovementIfAtBoundary(Vector3 movement)
    {
        Vector3 newPosition = cameraTransform.position + movement;

        // With borders ignored, a step that would leave the 50-unit sphere around the map is
        // dropped whole rather than shortened.
        if (IgnoreBorders)
        {
            if ((newPosition - mapTransform.position).magnitude < 50)
            {
                cameraTransform.position = newPosition;
            }
        }
        else
        {
            // Each axis is clamped separately, so a move that hits maxBounds.x = 10 stops at x =
            // 10 while its y and z steps still apply.
            float x = Mathf.Clamp(newPosition.x, minBounds.x, maxBounds.x);
            float y = Mathf.Clamp(newPosition.y, minBounds.y, maxBounds.y);
            float z = Mathf.Clamp(newPosition.z, minBounds.z, maxBounds.z);
            cameraTransform.localPosition = new Vector3(x, y, z);
        }
    }

    public void RotateAround(Vector2 rotationInput, Vector3 right, Vector3 rotationCentre)
    {
        const float maxUpEulerAngle = 180f;
        const float minDownEulerAngle = 0f;
        // Input is scaled by 0.01 into degrees. The yaw about the map's forward axis is always
        // kept, because the backups are taken after it.
        cameraTransform.RotateAround(rotationCentre, mapTransform.forward, rotationInput.x * 0.01f);
        Vector3 rotationBackup = cameraTransform.localEulerAngles;
        Vector3 positionBackup = cameraTransform.localPosition;
        cameraTransform.RotateAround(rotationCentre, right, rotationInput.y * 0.01f);
        // Unity reports eulerAngles.x between 0 and 360, so the pitch is undone when it lands
        // above 0 and up to 180, and kept only at 0 or above 180. A result of 350 stays, while 30
        // is reverted.
        if (cameraTransform.eulerAngles.x <= maxUpEulerAngle && cameraTransform.eulerAngles.x > minDownEulerAngle)
        {
            cameraTransform.localEulerAngles = rotationBackup;
            cameraTransform.localPosition = positionBackup;
        }
    }

    public void Zoom(float v, Vector3 zoomCentre)
    {
        const float zoomMaxDistance = 50f;
        // Each call covers v * deltaTime of the remaining distance to the centre. At 10 units away
        // with v = 2 and deltaTime 0.02, the camera moves 0.4 units, and a negative v moves it
        // away.
        Vector3 zoomMovement = (zoomCentre - cameraTransform.position) * v * Time.deltaTime;
        Vector3 newPosition = cameraTransform.position + zoomMovement;
        // The limit is measured from the world origin, and a step that would pass it is skipped
        // whole; ChangeAltitude does the same.
        if (newPosition.magnitude < zoomMaxDistance)
        {
            cameraTransform.position = newPosition;
        }
    }

    public void ChangeAltitude(float v)
    {
        const float zoomMaxDistance = 50f;
        Vector3 newPosition = cameraTransform.position + (mapTransform.forward * v * Time.deltaTime);
        if (newPosition.magnitude < zoomMaxDistance)
        {
            cameraTransform.position = newPosition;
        }
    }

    private void DampMovement()
    {
        // Because dampingFactor is 2% of the velocity set in UpdateVelocity, the velocity falls
        // linearly and reaches zero after about 50 frames.
        velocity = velocity.magnitude > dampingFactor.magnitude ? velocity - (dampingFactor) : Vector3.zero;
    }

    public void MoveByInteraction(Vector2 movementByPeripheralInput)
    {
        Vector3 movementVector = FindMovementVector(movementByPeripheralInput);
        UpdateVelocity(movementVector);
    }

    private Vector3 FindMovementVector(Vector2 movementByPeripheralInput)
    {
        // The small push along camera.up keeps the projection onto the map plane non-zero when the
        // camera looks straight along the map normal.
        Vector3 frontHorizontal = Vector3.ProjectOnPlane((cameraTransform.forward) + 0.001f * cameraTransform.up, mapTransform.forward);
        // Mathf.Sign gives -1 when camera.up leans away from the projected forward direction. This
        // flips forward input so it moves toward the side camera.up leans to.
        float cameraUpProjectionOnFrontHorizantalVectorSign = Mathf.Sign(Vector3.Dot(cameraTransform.up, frontHorizontal));
        Vector3 forwardMovementVector = Vector3.ProjectOnPlane(cameraTransform.forward + 0.001f * cameraTransform.up, mapTransform.forward).normalized * movementByPeripheralInput.y * cameraUpProjectionOnFrontHorizantalVectorSign;
        Vector3 sideMovementVector = Vector3.ProjectOnPlane(cameraTransform.right, mapTransform.forward).normalized * movementByPeripheralInput.x;
        return forwardMovementVector + sideMovementVector;
    }

    public void InvokeStartTween(Vector3 targetPosition, Vector3 targetRotation)
    {
        LeanTween.move(gameObject, targetPosition, 4f).setEaseInOutCubic();
        LeanTween.rotate(gameObject, targetRotation, 4f).setEaseInOutCubic();
    }

    public void SetRotation(Vector3 eulerRotation)
    {
        transform.rotation = Quaternion.Euler(eulerRotation);
    }

    private void UpdateVelocity(Vector3 movement)
    {
        const float dampingConstant = 0.02f;
        const float movementConstant = 1.5f;
        // A new input replaces the velocity rather than adding to it. Movement (1, 0, 0) with
        // deltaTime 0.02 gives 0.03 units per frame and a damping step of 0.0006.
        velocity = movement * Time.deltaTime * movementConstant;
        dampingFactor = dampingConstant * velocity;
    }

    public void SetMapTransform(Transform mapTransform)
    {
        this.mapTransform = mapTransform;
    }

    public void SetPosition(Vector3 position)
    {
        transform.position = position;
    }

    public void SetBounds(Vector3 minBounds, Vector3 maxBounds)
    {
        this.minBounds = minBounds;
        this.maxBounds = maxBounds;
        bounds = new Bounds((minBounds + maxBounds) * 0.5f, maxBounds - minBounds);
    }

    public void RotateAroundRightAxis(float angle)
    {
        // angle is taken per second and stored as a per-frame step that shrinks by 0.1 each frame.
        // An angle of 30 with deltaTime 0.02 rotates 0.6, then 0.5, 0.4 and onward to zero.
        angularSpeedAroundRightAxis = angle * Time.deltaTime;
        dampingFactorAroundRightAxis = Mathf.Sign(angularSpeedAroundRightAxis) * rotationDampingConstant;
    }

    public void RotateAroundMapNormal(float angle, Vector3 mapNormal)
    {
        this.mapNormal = mapNormal;
        angularSpeedAroundFaceNormal = angle * Time.deltaTime;
        dampingFactorAroundFaceNormal = Mathf.Sign(angularSpeedAroundFaceNormal) * rotationDampingConstant;
    }

    public Vector3 GetPosition()
    {
        return transform.position;
    }

    public Vector3 GetRotation()
    {
        return transform.rotation.eulerAngles;
    }

    public void SetActive(bool mapsModeActive)
    {
        gameObject.SetActive(mapsModeActive);
    }

    public void MoveCameraTo(Vector3 targetPosition, float seconds)
    {
        LeanTween.move(gameObject, targetPosition, seconds).setEaseInOutQuad();
    }

    public void RotateCameraTo(Vector3 targetRotation, float seconds)
    {
        LeanTween.rotateLocal(gameObject, targetRotation, seconds).setEaseInOutQuad();
    }
}
