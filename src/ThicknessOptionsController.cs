using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// This class manages the thickness options of the drawing settings.
/// </summary>
public class ThicknessOptionsController : MonoBehaviour
{
    /// <summary>
    /// An event that is triggered when the thickness value is changed.
    /// This event is used by <br><see cref="DrawPanelController"/></br> to tell 
    /// it has changed the thickness value, and the setting must be updated
    /// accordingly.
    /// </summary>
    public Action<int> ThicknessChanged;

    /// <summary>
    /// thicknessOptionToggles and thicknessValues are matched by index and must have the same
    /// length and order.
    /// </summary>
    [SerializeField]
    private ToggleGroup toggleGroup;

    [SerializeField]
    private Toggle thicknessToggle;
    [SerializeField]
    private Image thicknessToggleImage;

    [SerializeField]
    private Toggle[] thicknessOptionToggles;

    /// <summary>
    /// Values to choose to change thickness from in this application.
    /// </summary>
    [SerializeField]
    private int[] thicknessValues;


    /// <summary>
    /// Initializes object by adding events to object 
    /// that it automatically performs at necessary times.
    /// </summary>
    public void Initialize()
    {
        AddEvents();
    }

    /// <summary>
    /// Adds the events to the settings component 
    /// to initiliaze thickness value of a line.
    /// </summary>
    private void AddEvents()
    {
        for (int i = 0; i < thicknessOptionToggles.Length; i++)
        {
            // The listener ignores the toggle it was added for and asks the group which toggle is
            // on, so a lambda capturing the loop variable is never needed.
            thicknessOptionToggles[i].onValueChanged.AddListener(
                delegate (bool value)
                {
                    // Toggles in a group also fire with false when they are switched off, and only
                    // the one switched on should act.
                    if (value)
                    {
                        Toggle activeToggle = toggleGroup.ActiveToggles().First();
                        int activeToggleIndex = Array.IndexOf(thicknessOptionToggles, activeToggle);

                        // The preview sprite is read from the second child, so each option toggle
                        // needs its image at child index 1.
                        Transform imageOptionChild = activeToggle.transform.GetChild(1);
                        thicknessToggleImage.sprite = imageOptionChild.GetComponent<Image>().sprite;

                        // ThicknessChanged is invoked with no null check, so a subscriber must be
                        // attached before any option is picked.
                        ThicknessChanged(thicknessValues[activeToggleIndex]);
                        CloseOptions();
                    }
                }
            );
        }
    }

    /// <summary>
    /// Closes the options component so user tap on
    /// any other component that may need a pointer down
    /// in the pointer down and up time intervall.
    /// </summary>
    public void CloseOptions()
    {
        if (thicknessToggle.isOn)
        {
            thicknessToggle.SetIsOnWithoutNotify(false);
            // The event is invoked by hand after isOn is set without notifying, so listeners run
            // once when this method closes the panel.
            thicknessToggle.onValueChanged.Invoke(false);
        }
    }
}
