using UnityEngine;

public class LaserPointer
{
    #region Private Fields

    private LineRenderer lineRenderer;

    #endregion

    #region Public Properties

    /* The IsActive property checks the rendering line's activity */
    public bool IsActive { get { return lineRenderer.gameObject.activeInHierarchy; } }

    /* The actual target (end part) of the laser beam is taken from the second element
     * of the renderer line's position array  */
    public Vector3 Target { get { return lineRenderer.GetPosition(1); } }

    #endregion

    /* The constructor passes a reference to the rendering line to be used */
    public LaserPointer(LineRenderer lineRenderer)
    {
        this.lineRenderer = lineRenderer;

        // The beam starts hidden; it is shown only after the first Toggle.
        SetActive(false);
    }

    /* The activation is performed by simply switching the line renderer's game object activity */
    private void SetActive(bool value)
    {
        lineRenderer.gameObject.SetActive(value);
    }

    /* This function toggles the laser pointer activity state */
    public void Toggle()
    {
        // Reads activeSelf rather than IsActive, so the beam's own flag flips even while a parent
        // hides it.
        SetActive(!lineRenderer.gameObject.activeSelf);
    }

    /* This function positions (re-positions) the laser pointer at a given position to a given target, in order
     * to emulate positioning of the real end of the pointer's beam and the makes it look like a laser beam.   */
    public void BeamFromTo(Vector3 from, Vector3 to)
    {
        // Position 0 is the start of the beam and position 1 its end, which is the value Target
        // reads back.
        lineRenderer.SetPosition(0, from);
        lineRenderer.SetPosition(1, to);
    }

}
