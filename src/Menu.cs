/*
 * Base for menus. Initialize counts loaded menus in a static shared by every Menu and makes the
 * first initialized menu CurrentMenu. Show toggles the GameObject, and SetMethod rebinds a button
 * or toggle to a single handler.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Base menu class for easier instancing and managing menus
/// </summary>
public class Menu : MonoBehaviour
{
    public static Menu CurrentMenu;
    public static int MenusLoaded = 0;

    public virtual void Awake()
    {
    }

    /// <summary>
    /// Every call adds one, so initializing a menu twice counts it twice.
    /// </summary>
    public virtual void Initialize()
    {
        MenusLoaded++;
        if (CurrentMenu == null)
        {
            CurrentMenu = this;
        }
    }

    public void Show(bool show)
    {
        gameObject.SetActive(show);
    }

    public void SetMethod(Button button, UnityAction action)
    {
        if (button == null)
        {
            return;
        }

        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(action);
    }

    /// <summary>
    /// Unlike the Button overload, this needs a non-null toggle.
    /// </summary>
    public void SetMethod(Toggle toggle, UnityAction<bool> action)
    {
        toggle.onValueChanged.RemoveAllListeners();
        toggle.onValueChanged.AddListener(action);
    }
}
