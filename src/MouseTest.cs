/*
 * Shows on a UI text whether the left mouse button is held, rewritten every frame, and the XY
 * input of each map movement event.
 */
using UnityEngine;
using UnityEngine.UI;

public class MouseTest : MonoBehaviour
{
    [SerializeField]
    private Text text;

    private void Start()
    {
        EventManager.Instance.AddListener<MapXYMovementInputEvent>(OnMapXYMovement);
    }


    void Update()
    {
        text.text = Input.GetMouseButton(0) ? "mouse pressing" : "mouse release";
    }

    private void OnMapXYMovement(MapXYMovementInputEvent evt)
    {
        text.text = "map moving xy: (" + evt.Input.x + ", " + evt.Input.y + ")";
    }
}
