/*
 * Spins an object with decaying angular speeds around three axes and reports each applied step.
 * The RotateAround... methods store a per-frame angle and a damping step of size
 * rotationDampingConstant with the same sign. Each Update first sets IsRotating, then applies the
 * face-normal spin to the object and the right-axis and up-axis spins to its parent transform,
 * invokes NotifyRotation, and finally shrinks each speed by its step. Initialize must run first,
 * and SetRotationDampingConstant before spinning, or the steps are zero and spins never decay.
 */
using UnityEngine;

public class HangingObjectRotationBehaviour : MonoBehaviour
{
    Transform rotationParent;
    Transform hangingObjectTransform;

    Vector3 rightAxis;
    Vector3 upAxis;

    Vector3 rotationTargetPoint;
    Vector3 closestPointToTarget;

    float angularSpeedAroundUpAxis;
    float dampingFactorAroundUpAxis;

    Vector3 faceNormalPoint;
    float rotationDampingConstant;
    float angularSpeedAroundFaceNormal;
    float angularSpeedAroundRightAxis;

    float dampingFactorAroundFaceNormal;
    float dampingFactorAroundRightAxis;

    bool isInteracted;

    public bool IsRotating { get; set; }
    private bool WasRotating { get; set; }

    /// <summary>
    /// Takes the object's current parent as rotationParent, so the object needs a parent for the
    /// right-axis and up-axis spins to apply; the right axis starts as the object's own right
    /// vector.
    /// </summary>
    public void Initialize()
    {
        hangingObjectTransform = transform;

        rightAxis = hangingObjectTransform.right;

        rotationParent = hangingObjectTransform.parent;
    }

    void CreateRotationParent()
    {
        GameObject rotationParentObject = new GameObject();
        rotationParentObject.name = "RotationParent";
        rotationParent = rotationParentObject.transform;
    }

    /// <summary>
    /// Reuses the pivot from the last two-argument call; before any such call the pivot is
    /// Vector3.zero.
    /// </summary>
    public void RotateAroundFaceNormal(float angle)
    {
        RotateAroundFaceNormal(faceNormalPoint, angle);
    }

    public void RotateAroundFaceNormal(Vector3 pointAround, float angle)
    {
        faceNormalPoint = pointAround;
        // The angle is scaled by this frame's deltaTime into a per-frame step; e.g. 90 at 0.02 s
        // gives 1.8 degrees per frame.
        angularSpeedAroundFaceNormal = angle * Time.deltaTime;
        dampingFactorAroundFaceNormal = Mathf.Sign(angularSpeedAroundFaceNormal) * rotationDampingConstant;
    }

    public void RotateAroundRightAxis(Vector3 rightAxis, float angle)
    {
        // A zero axis keeps the previous right axis.
        this.rightAxis = rightAxis == Vector3.zero ? this.rightAxis : rightAxis;
        angularSpeedAroundRightAxis = angle * Time.deltaTime;
        dampingFactorAroundRightAxis = Mathf.Sign(angularSpeedAroundRightAxis) * rotationDampingConstant;
    }

    public void RotateAroundUpAxis(Vector3 upAxisPoint, float angle)
    {
        rotationTargetPoint = upAxisPoint;

        // The pivot is the target point projected onto the plane through the object, facing along
        // its forward axis.
        var plane = new Plane(hangingObjectTransform.forward, hangingObjectTransform.position);
        closestPointToTarget = plane.ClosestPointOnPlane(upAxisPoint);

        Vector3 normal = hangingObjectTransform.forward;
        // A zero point keeps the previous up axis; any other point makes the axis the object's
        // current forward vector.
        upAxis = upAxisPoint == Vector3.zero ? upAxis : normal;
        angularSpeedAroundUpAxis = angle * Time.deltaTime;
        dampingFactorAroundUpAxis = Mathf.Sign(angularSpeedAroundUpAxis) * rotationDampingConstant;
    }

    public void RotateAroundUpAxisDirectly(Vector3 upAxisPoint, float angle)
    {
        // Turns the parent by the full angle at once, bypassing the stored speeds and damping.
        rotationParent.RotateAround(upAxisPoint, hangingObjectTransform.forward, angle);
    }

    /// <summary>
    /// Inserts rotationParent between the object and its parent at closestPointToTarget, first
    /// undoing any earlier insertion.
    /// </summary>
    private void SetRotationParent()
    {
        if (rotationParent.parent != null)
        {
            ReleaseRotationParent();
        }

        rotationParent.position = closestPointToTarget;
        rotationParent.SetParent(hangingObjectTransform.parent);

        hangingObjectTransform.SetParent(rotationParent);
    }

    private void ReleaseRotationParent()
    {
        hangingObjectTransform.SetParent(rotationParent.parent);
        rotationParent.parent = null;
    }

    public void SetLevel()
    {
        // Tilts the object 90 degrees about local X; SetUpright returns it to the identity
        // rotation.
        hangingObjectTransform.localRotation = Quaternion.Euler(90, 0, 0);
    }

    public void SetUpright()
    {
        hangingObjectTransform.localRotation = Quaternion.identity;
    }

    public void SetRotationDampingConstant(float rotationDampingConstant)
    {
        this.rotationDampingConstant = rotationDampingConstant;
    }

    void Update()
    {
        // Status comes first, so IsRotating reflects the speeds applied in this frame, before they
        // are damped.
        UpdateRotationStatus();
        ApplyRotations();
        UpdateRotationSpeeds();
    }

    void FixedUpdate()
    {
    }

    void LateUpdate()
    {
        WasRotating = IsRotating;
    }

    void ApplyRotations()
    {
        // Only this spin moves the object itself; the other two move rotationParent.
        hangingObjectTransform.RotateAround(faceNormalPoint, hangingObjectTransform.forward, angularSpeedAroundFaceNormal);
        RotateInRestrictions();

        if (NotifyRotation != null)
        {
            NotifyRotation();
        }
    }

    void UpdateRotationSpeeds()
    {
        UpdateARotationSpeed(ref angularSpeedAroundFaceNormal, dampingFactorAroundFaceNormal);
        UpdateARotationSpeed(ref angularSpeedAroundRightAxis, dampingFactorAroundRightAxis);
        UpdateARotationSpeed(ref angularSpeedAroundUpAxis, dampingFactorAroundUpAxis);
    }

    void UpdateARotationSpeed(ref float rotationSpeed, float dampingFactor)
    {
        // Steps toward zero and then snaps; e.g. speed 1.8 with step 0.5 goes to 1.3, 0.8, 0.3,
        // then 0.
        rotationSpeed = Mathf.Abs(rotationSpeed) > Mathf.Abs(dampingFactor) ? rotationSpeed - dampingFactor : 0;
    }

    void UpdateRotationStatus()
    {
        // IsRotating stays true while any of the three speeds has a magnitude of 0.001 or more.
        IsRotating = Mathf.Abs(angularSpeedAroundFaceNormal) < 0.001f
                && Mathf.Abs(angularSpeedAroundRightAxis) < 0.001f
                && Mathf.Abs(angularSpeedAroundUpAxis) < 0.001f ? false : true;
    }

    void RotateInRestrictions()
    {
        // The right-axis spin pivots on the raw target point, the up-axis spin on its projection
        // onto the object's plane.
        rotationParent.RotateAround(rotationTargetPoint, rightAxis, angularSpeedAroundRightAxis);
        rotationParent.RotateAround(closestPointToTarget, upAxis, angularSpeedAroundUpAxis);
    }

    /// <summary>
    /// Invoked once per Update after the rotations, even when every speed is zero.
    /// </summary>
    public System.Action NotifyRotation;
}
