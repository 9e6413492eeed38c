/*
 * Sets the system mouse cursor from a fixed set of textures and records which one is current. It
 * also keeps a UI image, fakeCursor, pinned to the mouse as a drawn cursor. Awake applies the hand
 * cursor and caches that image, and LateUpdate then moves fakeCursor to the mouse every frame
 * whether or not it is active. A separate target object can be shown at a given screen position,
 * and destroying this object restores the default cursor.
 */
using UnityEngine;
using UnityEngine.UI;

public class CursorManager : MonoBehaviour
{
    [SerializeField]
    private MouseCursorData handCursor;
    [SerializeField]
    private MouseCursorData graspCursor;
    [SerializeField]
    private MouseCursorData verticalCursor;
    [SerializeField]
    private MouseCursorData rotationGraspCursor;
    [SerializeField]
    private GameObject targetObject;
    /// <summary>
    /// Updated only through SetCursor, so it reflects the last cursor applied there, not the reset
    /// done in OnDestroy.
    /// </summary>
    private CursorType currentCursorType;

    #region WebGL Cursor Section
    [Header("WebGL Cursor Section")]
    [SerializeField]
    private GameObject fakeCursor;
    [SerializeField]
    private Sprite verticalSprite;
    private Image fakeCursorImage;
    #endregion

    /// <summary>
    /// A plain flag set from outside; nothing in this class reads it.
    /// </summary>
    private bool isOnUI = false;
    public bool IsOnUI { get { return isOnUI; } set { isOnUI = value; } }

    #region Instance
    private static CursorManager instance;
    public static CursorManager Instance
    {
        get {
            if (instance == null) {
                instance = FindObjectOfType<CursorManager>();
            }
            return instance;
        }
    }
    #endregion

    private void Awake()
    {
        SetCursor(CursorType.Hand);
        // The Image must be cached here before ActivateFakeCursor can assign a sprite to it.
        fakeCursorImage = fakeCursor.GetComponent<Image>();
	}

    private void LateUpdate()
    {
        // LateUpdate runs after every Update, so the image lands on the mouse position as it
        // stands at the end of the frame.
        MoveFakeCursor();
    }

    private void SetCurrentCursor(CursorType cursorType)
    {
        currentCursorType = cursorType;
    }

    public void SetCursor(CursorType cursorType)
    {
        SetCurrentCursor(cursorType);
        ChangeCursor(cursorType);
    }

    private void ChangeCursor(CursorType cursorType)
    {
        // Auto lets the platform use a hardware cursor where supported.
        CursorMode cursorMode = CursorMode.Auto;
        switch (cursorType)
        {
            case CursorType.Hand:
                Cursor.SetCursor(handCursor.texture, handCursor.hotspot, cursorMode);
                break;
            case CursorType.Grasp:
                Cursor.SetCursor(graspCursor.texture, graspCursor.hotspot, cursorMode);
                break;
            case CursorType.RotationGrasp:
                Cursor.SetCursor(rotationGraspCursor.texture, rotationGraspCursor.hotspot, cursorMode);
                break;
            case CursorType.Vertical:
                Cursor.SetCursor(verticalCursor.texture, verticalCursor.hotspot, cursorMode);
                break;
            case CursorType.None:
                // A null texture restores the operating system's default cursor.
                Cursor.SetCursor(null, Vector2.zero, cursorMode);
                break;
        }
    }

    public CursorType GetCurrentCursorType()
    {
        return currentCursorType;
    }

    /// <summary>
    /// When hiding, the position is left as it was. When showing, the Vector2 widens to a Vector3
    /// with z set to 0.
    /// </summary>
    public void SetTargetActive(bool value, Vector2 mousePosition)
    {
        targetObject.SetActive(value);
        if (value)
        {
            targetObject.transform.position = mousePosition;
        }
    }

    private void OnDestroy()
    {
        // Resets only the system cursor; currentCursorType keeps its last value.
        ChangeCursor(CursorType.None);
    }

    private void ActivateFakeCursor(Sprite sprite)
    {
        fakeCursor.SetActive(true);
        fakeCursorImage.sprite = sprite;
    }
    private void MoveFakeCursor()
    {
        fakeCursor.transform.position = Input.mousePosition;
    }

    private void DeactivateFakeCursor()
    {
        fakeCursor.SetActive(false);
        // Also makes the system cursor visible again when the drawn cursor is hidden.
        Cursor.visible = true;
    }
}
