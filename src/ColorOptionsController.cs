/*
 * Turns a pick among the color option toggles into a new line color, shown on the main color
 * toggle's image and sent through ColorChanged, then closes the options; picks are heard only
 * after Initialize.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ColorOptionsController : MonoBehaviour
{
    public System.Action<Color32> ColorChanged;

    [SerializeField] private ToggleGroup toggleGroup;
    [SerializeField] private Toggle colorToggle;
    [SerializeField] private Image colorToggleImage; 
    [SerializeField] private Toggle[] colorOptionToggles;

    public void Initialize()
    {
        AddEvents();
    }

    private void AddEvents()
    {
        for (int i = 0; i < colorOptionToggles.Length; i++)
        {
            colorOptionToggles[i].onValueChanged.AddListener((value) => {
                if (value)
                {
                    // Takes the color from the Image on child index 1 of the first active toggle
                    // in toggleGroup, so each option needs that child layout.
                    Color32 newColor = toggleGroup.ActiveToggles().First().transform.GetChild(1).GetComponent<Image>().color;
                    colorToggleImage.color = newColor;
                    ColorChanged(newColor);
                    CloseOptions();
                }
            });
        }
    }

    public void CloseOptions()
    {
        if (colorToggle.isOn)
        {
            colorToggle.SetIsOnWithoutNotify(false);
            // Invoked by hand once, since isOn is set without notifying the listeners.
            colorToggle.onValueChanged.Invoke(false);
        }
    }
}
