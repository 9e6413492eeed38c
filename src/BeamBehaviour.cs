/*
 * Draws a laser line from the camera toward the mouse cursor every frame while switched on, and
 * broadcasts the beam's direction. Update calls Beam, which reads the mouse position, projects it
 * onto the camera's far clip plane, writes both LineRenderer points and then fires a
 * LaserBeamSentEvent built from those same points, so the event carries the direction of the line
 * just drawn.
 */
using UnityEngine;

public class BeamBehaviour : MonoBehaviour
{
    [SerializeField] LineRenderer lineRenderer;
    [SerializeField] Camera beamingCamera;

    Vector3 targetPoint;
    Vector2 mousePosition;
    bool isOn;

    /// <summary>
    /// Replaces the serialized camera that the projection and the line start both read, and leaves
    /// the beam off.
    /// </summary>
    public void Initialize(Camera beamingCamera)
    {
        this.beamingCamera = beamingCamera;
        isOn = false;
    }

    void Update()
    {
        if (isOn)
        {
            Beam();
        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Debug.Log("Screen width and height: " + Screen.width + ", " + Screen.height);
        }
    }

    public void Toggle(bool value)
    {
        isOn = value;
        SetActive(isOn);
    }

    /// <summary>
    /// Deactivating the GameObject also stops Update, so no beam is drawn or announced while
    /// hidden.
    /// </summary>
    public void SetActive(bool value)
    {
        isOn = value;
        this.gameObject.SetActive(isOn);
    }

    void Beam()
    {
        GetMousePositionOnScreen();
        PointFromScreenToWorld();
        SendBeam();
        NotifyBeam();
    }

    private void NotifyBeam()
    {
        // Direction runs from start to end point, so its length equals the drawn line's length.
        Vector3 beamDirection = lineRenderer.GetPosition(1) - lineRenderer.GetPosition(0);
        EventManager.Instance.TriggerEvent(new LaserBeamSentEvent(beamDirection));
    }

    void GetMousePositionOnScreen()
    {
        mousePosition = Input.mousePosition;
    }

    void DecideForBeamingCamera()
    {
    }

    void PointFromScreenToWorld()
    {
        // Using farClipPlane as the depth places the target at the farthest rendered distance
        // along the cursor ray.
        targetPoint = beamingCamera.ScreenToWorldPoint(new Vector3(mousePosition.x, mousePosition.y, beamingCamera.farClipPlane));
    }

    void SendBeam()
    {
        lineRenderer.SetPosition(0, beamingCamera.transform.position - (2f / 100f) * Vector3.up);
        lineRenderer.SetPosition(1, targetPoint);
    }
}
