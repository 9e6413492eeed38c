/*
 * Slides an object with momentum from input, then lets it glide to a stop inside an optional box.
 * MoveDuringInteraction turns an input vector into a per-frame velocity plus a damping step of 7%
 * of it. Update moves by that velocity each frame and clears the interacting flag, and FixedUpdate
 * subtracts the damping step only while no input has arrived since that reset. Initialize must run
 * before any movement, since it sets ScrollerTransform and opens the bounds to infinity until
 * SetBoundaries narrows them.
 */
using UnityEngine;

public class HangingObjectMovementBehaviour : MonoBehaviour
{
    public Transform ScrollerTransform { get; private set; }

    private Vector3 velocity;
    private bool interacting;

    private Vector3 dampingFactor;

    private Vector3 rightUpperBackBoundaryCorner;
    private Vector3 leftLowerFrontBoundaryCorner;

    public bool IsMoving
    {
        // Counts as moving while the per-frame velocity is longer than 0.001 units.
        get { return velocity.magnitude > 0.001f; }
    }

    void Awake()
    {
        Bounds bounds = new Bounds(this.transform.position, Vector3.zero);

        GetMapBounds(this.transform, ref bounds);
    }

    /// <summary>
    /// Ignores meshObject and reads this object's own renderers: the first renderer's bounds
    /// replace currentBounds and each later one is encapsulated; with no renderers currentBounds
    /// keeps the value passed in.
    /// </summary>
    void GetMapBounds(Transform meshObject, ref Bounds currentBounds)
    {

        Renderer[] childRenderers = GetComponentsInChildren<Renderer>();
        for (int i = 0; i < childRenderers.Length; ++i)
        {
            if (i == 0)
            {
                currentBounds = childRenderers[i].bounds;
            }
            else
            {
                currentBounds.Encapsulate(childRenderers[i].bounds);
            }
        }
    }

    void Update()
    {
        Move(velocity);
        // Reset each frame, so FixedUpdate skips damping only while a MoveDuringInteraction call
        // has come in since this reset.
        interacting = false;
    }

    void FixedUpdate()
    {
        if (!interacting)
        {
            Damp();
        }
    }

    void Damp()
    {
        // Subtracts the fixed step and snaps to zero once the remaining speed is no larger than
        // it; e.g. velocity (1,0,0) gives step (0.07,0,0), leaving 0.02 after 14 fixed steps and
        // zero on the 15th.
        velocity = velocity.magnitude > dampingFactor.magnitude ? velocity - dampingFactor : Vector3.zero;
    }

    public void Initialize()
    {
        ScrollerTransform = transform;
        velocity = Vector3.zero;
        dampingFactor = Vector3.zero;
        rightUpperBackBoundaryCorner = Vector3.positiveInfinity;
        leftLowerFrontBoundaryCorner = Vector3.negativeInfinity;
    }

    public void MoveDuringInteraction(Vector3 movementByPeripheralInput)
    {
        UpdateVelocity(movementByPeripheralInput);
        interacting = true;
    }

    Vector3 FindMovementVector(Vector3 movementByPeripheralInput)
    {
        // Drops the component along the object's forward axis but keeps the input's full length,
        // so motion stays in the object's plane; a purely forward input normalizes to zero.
        return Vector3.ProjectOnPlane(movementByPeripheralInput, ScrollerTransform.forward).normalized
            * movementByPeripheralInput.magnitude;
    }

    Vector3 ConvertWorldToLocal(Vector3 movementByWorldCoordinates)
    {
        //Convert translate
        var result = ScrollerTransform.InverseTransformDirection(movementByWorldCoordinates);
        //Convert rotate
        result = ScrollerTransform.localRotation * result;

        return result;
    }

    void UpdateVelocity(Vector3 movement)
    {
        // Scaling by this frame's deltaTime makes velocity a fixed displacement that Update
        // reapplies unchanged in later frames until damped.
        velocity = movement * Time.deltaTime;
        dampingFactor = velocity * 0.07f;
    }

    void Move(Vector3 movement)
    {
        RestrictMovementIfAtBoundary(movement);
    }

    void RestrictMovementIfAtBoundary(Vector3 movement)
    {
        Vector3 targetPoint = ScrollerTransform.position + movement;
        // In VR it moves only while the main camera is within 50 units; farther away, velocity and
        // damping are zeroed. Each axis stays within the box given to SetBoundaries.
        if (!PlatformConfigurator.Instance.ISVR || (Camera.main.transform.position - ScrollerTransform.position).magnitude < 50)
        {
            // With the Initialize defaults of plus and minus infinity, every axis passes through
            // unclamped.
            float x = Mathf.Clamp(targetPoint.x, leftLowerFrontBoundaryCorner.x, rightUpperBackBoundaryCorner.x);
            float y = Mathf.Clamp(targetPoint.y, leftLowerFrontBoundaryCorner.y, rightUpperBackBoundaryCorner.y);
            float z = Mathf.Clamp(targetPoint.z, leftLowerFrontBoundaryCorner.z, rightUpperBackBoundaryCorner.z);
            ScrollerTransform.position = new Vector3(x, y, z);
            return;
        }
        UpdateVelocity(Vector3.zero);
    }

    public void ResetMovement()
    {
        UpdateVelocity(Vector3.zero);
    }

    /// <summary>
    /// Each component of the first corner is expected to be at least the matching component of the
    /// second for the clamps to form a box.
    /// </summary>
    public void SetBoundaries(Vector3 rightUpperBackBoundaryCorner, Vector3 leftLowerFrontBoundaryCorner)
    {
        this.leftLowerFrontBoundaryCorner = leftLowerFrontBoundaryCorner;
        this.rightUpperBackBoundaryCorner = rightUpperBackBoundaryCorner;
    }

    /// <summary>
    /// Moves the object without touching velocity, so any ongoing glide continues from the new
    /// position.
    /// </summary>
    public void SetPosition(Vector3 position)
    {
        ScrollerTransform.position = position;
    }
}
