/*
 * Each frame, in LateUpdate, this samples Unity's Input keyboard and mouse state into two snapshot
 * objects that are reused. It picks at most one receiver from the AppModes flags and passes both
 * snapshots to that receiver through ProcessPeripheralInput. The snapshots and the target list are
 * created in Awake and cleared at the end of every pass, so no value carries over into the next
 * frame. Initialize supplies the map and area receivers, and the tour scene calls it before
 * SetActive(true).
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class NonVRInputController : MonoBehaviour
{
    /// <summary>
    /// Receivers set by Initialize. The area receiver is only routed to when it is non-null.
    /// </summary>
    MapInputController mapInputController;
    AreaInputController areaInputController;

    KeyboardInput keyboardInput;
    MouseInput mouseInput;

    /// <summary>
    /// Receivers chosen for the current frame. FindInputTargets fills it and ResetInput empties it,
    /// so it holds at most one entry per frame.
    /// </summary>
    List<IInputController> inputTargetList;

    /// <summary>
    /// This only stores the receivers. LateUpdate runs only while the GameObject is active, which
    /// SetActive(true) switches on.
    /// </summary>
    public void Initialize(MapInputController mapInputController, AreaInputController areaInputController)
    {
        this.mapInputController = mapInputController;
        this.areaInputController = areaInputController;
    }

    public void SetActive(bool value)
    {
        this.gameObject.SetActive(value);
    }

    /// <summary>
    /// The snapshots are allocated once, and every frame overwrites their fields in place.
    /// </summary>
    void Awake()
    {
        keyboardInput = new KeyboardInput();
        mouseInput = new MouseInput();
        inputTargetList = new List<IInputController>();
    }

    /// <summary>
    /// Order matters. Both snapshots must be filled before a target is chosen and input is sent.
    /// ResetInput must run last, or the target list would keep growing across frames.
    /// </summary>
    void LateUpdate()
    {
        GetKeyboardInput();
        GetMouseInput();
        FindInputTargets();
        SendInput();
        ResetInput();
    }

    void GetKeyboardInput()
    {
        // GetAxis reads the project's named input axes and returns values from -1 to 1.
        keyboardInput.horizontal = Input.GetAxis("Horizontal");
        keyboardInput.vertical = Input.GetAxis("Vertical");
        keyboardInput.Ctrl = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
        keyboardInput.Shift = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
        // Plus also accepts the Equals key, so the plus key registers without Shift held.
        keyboardInput.Plus = Input.GetKey(KeyCode.KeypadPlus) || Input.GetKey(KeyCode.Plus) || Input.GetKey(KeyCode.Equals);
        keyboardInput.Minus = Input.GetKey(KeyCode.KeypadMinus) || Input.GetKey(KeyCode.Minus);
    }

    void GetMouseInput()
    {
        mouseInput.horizontal = Input.GetAxis("Mouse X");
        mouseInput.vertical = Input.GetAxis("Mouse Y");
        mouseInput.scrollWheel = Input.GetAxis("Mouse ScrollWheel");
        mouseInput.leftButton = Input.GetMouseButton(0);
        mouseInput.rightButton = Input.GetMouseButton(1);
        mouseInput.middleButton = Input.GetMouseButton(2);
        // The Down and Up flags are true only on the frame the button changes state. The plain
        // button flags stay true while the button is held.
        mouseInput.leftClick = Input.GetMouseButtonDown(0);
        mouseInput.rightClick = Input.GetMouseButtonDown(1);
        mouseInput.middleClick = Input.GetMouseButtonDown(2);
        mouseInput.leftButtonUp = Input.GetMouseButtonUp(0);
        mouseInput.rightButtonUp = Input.GetMouseButtonUp(1);
        mouseInput.middleButtonUp = Input.GetMouseButtonUp(2);
        // Screen position in pixels, with the origin at the bottom-left.
        mouseInput.position = Input.mousePosition;
    }

    void FindInputTargets()
    {
        // Nothing is routed while the user guide or drawing is active. Map mode takes priority;
        // for example, map active with a window open still routes to the map receiver. Area input
        // needs no open window and a non-null area receiver.
        if (!AppModes.Instance.UserGuideIsActive() && !AppModes.Instance.DrawingIsActive()) {
            if (AppModes.Instance.MapIsActive()) {
                inputTargetList.Add(mapInputController);

            } else if (!AppModes.Instance.WindowIsActive() && areaInputController != null) {
                inputTargetList.Add(areaInputController);
            }
        }
    }

    void SendInput()
    {
        // Receivers get the shared snapshot objects themselves. ResetInput clears those fields
        // right after this loop, so a receiver must read them during this call and not keep the
        // references.
        for (int i=0;i<inputTargetList.Count;i++) {
            inputTargetList[i].ProcessPeripheralInput(mouseInput, keyboardInput);
        }
    }

    bool MouseButtonIsOnUIObject()
    {
        // True only when the EventSystem's selected object lies on the layer named UI.
        return EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.layer == LayerMask.NameToLayer("UI");
    }

    bool IsAnyDirectionKeyPressed()
    {
        return Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0;
    }

    bool AnyControlKeyPressed()
    {
        return Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
    }

    bool AnyShiftKeyPressed()
    {
        return Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
    }

    /// <summary>
    /// Zeroes both snapshots and empties the target list, so the next frame starts clean and
    /// FindInputTargets can add afresh.
    /// </summary>
    void ResetInput()
    {
        ResetMouseInput();
        ResetKeyboardInput();
        inputTargetList.Clear();
    }

    void ResetMouseInput()
    {
        mouseInput.horizontal = 0f;
        mouseInput.vertical = 0f;
        mouseInput.scrollWheel = 0f;
        mouseInput.leftButton = false;
        mouseInput.rightButton = false;
        mouseInput.middleButton = false;
        mouseInput.leftClick = false;
        mouseInput.rightClick = false;
        mouseInput.middleClick = false;
        mouseInput.leftButtonUp = false;
        mouseInput.rightButtonUp = false;
        mouseInput.middleButtonUp = false;
        mouseInput.position = Vector3.zero;
    }

    void ResetKeyboardInput()
    {
        keyboardInput.horizontal = 0f;
        keyboardInput.vertical = 0f;
        keyboardInput.Ctrl = false;
        keyboardInput.Shift = false;
        keyboardInput.Plus = false;
        keyboardInput.Minus = false;
    }
}
