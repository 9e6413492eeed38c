/*
 * Keeps this object 0.3 units from the camera. The direction comes from taking the
 * camera-to-main-object vector and turning it 45° around an axis derived from that vector's tilt.
 * The object then faces along that direction, away from the camera. Placement is recomputed in
 * Start and in any Update where the main object's position differs from the one stored in the
 * previous LateUpdate.
 */
using UnityEngine;

public class Positioner : MonoBehaviour
{
    [SerializeField] private Transform mainObjectTransform;

    [SerializeField] private Transform cameraTransform;

    private Transform affectedObjectTranform;

    private Vector3 previousMainObjectPosition;

    private void Awake()
    {
        affectedObjectTranform = transform;
    }
    // Start is called before the first frame update
    void Start()
    {
        FindAffectedObjectPosition();

        FindAffectedObjectRotation();
    }

    private void FindAffectedObjectPosition()
    {
        Vector3 normal = mainObjectTransform.position - cameraTransform.position;

        Debug.Log($"normal: {normal.x}, {normal.y}, {normal.z}");

        // Rotates the level vector (the main object's x and z at camera height) onto the real line
        // of sight, which captures its vertical tilt. Turning world up by this rotation gives the
        // axis for the 45° turn.
        Quaternion rotation = Quaternion.FromToRotation(new Vector3(mainObjectTransform.position.x, cameraTransform.position.y, mainObjectTransform.position.z) - cameraTransform.position, normal);

        Debug.Log($"rotation: {rotation.eulerAngles.x}, {rotation.y}, {rotation.z}");

        Vector3 rotatedZAxis = rotation * Vector3.up;

        Debug.Log($"rotated z axis: {rotatedZAxis}");

        Quaternion otherRotation = Quaternion.AngleAxis(45f, rotatedZAxis);

        Vector3 otherRotatedNormal = otherRotation * normal;

        Debug.Log($"rotated normal: {otherRotatedNormal.x}, {otherRotatedNormal.y}, {otherRotatedNormal.z}");

        // Normalizing fixes the distance at 0.3, however far away the main object is.
        Vector3 otherRotatedNormalScaled = otherRotatedNormal.normalized * 0.3f;
        
        affectedObjectTranform.position = otherRotatedNormalScaled + cameraTransform.position;

        Debug.Log($"new position: {affectedObjectTranform.position.x}, {affectedObjectTranform.position.y}, {affectedObjectTranform.position.z}");
    }

    private void FindAffectedObjectRotation()
    {
        // Faces the object along the camera-to-object direction, so its forward axis points away
        // from the camera.
        affectedObjectTranform.rotation = Quaternion.LookRotation(affectedObjectTranform.position - cameraTransform.position);
    }

    // Update is called once per frame
    void Update()
    {
        // The stored position starts as the zero vector, so the first Update also recomputes
        // unless the main object sits exactly at the origin.
        if (previousMainObjectPosition != mainObjectTransform.position)
        {
            FindAffectedObjectPosition();
            FindAffectedObjectRotation();
        }
    }

    private void LateUpdate()
    {
        // Recorded after every Update of the frame, so the next frame compares against this value.
        previousMainObjectPosition = mainObjectTransform.position;
    }
}
