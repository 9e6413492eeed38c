/*
 * Counts how many buttons are held at once. It raises AnyButtonInteracted when the first press
 * begins and NoButtonInteracted when the last one ends. Initialize runs only once, whether Awake
 * or SetVRButtonsActive comes first.
 */
using UnityEngine;

public class MapButtonsController : MonoBehaviour
{
    public delegate void ButtonInteractionHandler();

    public event ButtonInteractionHandler AnyButtonInteracted;
    public event ButtonInteractionHandler NoButtonInteracted;

    private int interactedButtonCount;
    private bool initialized;

    private void Awake()
    {
        if (!initialized)
        {
            Initialize();
        }
    }

    private void Start()
    {
        AddEvents();
    }

    private void Initialize()
    {
        interactedButtonCount = 0;
        initialized = true;
    }

    private void AddEvents()
    {
    }

    private void OnButtonInteraction()
    {
        // The check runs before the increment, so only the change from 0 to 1 raises the event.
        // Two presses and two releases move the count 0 to 1 (event), 1 to 2, 2 to 1, then 1 to 0
        // (event).
        if (AnyButtonPressStarted())
        {
            AnyButtonInteracted?.Invoke();
        }
        IncreaseInteractedButtonCount();
    }

    private bool AnyButtonPressStarted()
    {
        return interactedButtonCount == 0;
    }

    private void IncreaseInteractedButtonCount()
    {
        interactedButtonCount++;
    }

    private void OnButtonRelease()
    {
        // The count is compared with 1 before it is decremented, so only the final release raises
        // the event.
        if (AllButtonsReleased())
        {
            NoButtonInteracted?.Invoke();
        }
        DecreaseInteractedButtonCount();
    }

    private bool AllButtonsReleased()
    {
        return interactedButtonCount == 1;
    }

    private void DecreaseInteractedButtonCount()
    {
        interactedButtonCount--;
    }

    public void SetVRButtonsActive(bool value)
    {
        if (!initialized)
        {
            Initialize();
        }
    }
}
