/*
 * Wraps a map button that changes scene when pressed, on either a flat UI Button or a Leap
 * InteractionButton, depending on the VR flag from PlatformConfigurator. A constructor stores the
 * data and adds a ButtonBlink. Initialize then applies the default colors and hooks up OnClick.
 * Later calls to MarkVisited, Blink and StopBlinking recolor the same game object. The constructor
 * used must match the platform, because Initialize and the color code read only the handle for the
 * current platform.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Leap.Unity.Interaction;

public class InFlowsheetAreaButton : MapElement, IMapButton
{
    InMapAreaButtonData mapButtonData;
    Button button;
    InteractionButton interactionButton;
    ButtonBlink buttonBlink;


	public InFlowsheetAreaButton(InMapAreaButtonData mapButtonData, Button button) : base(button.gameObject)
    {
        this.mapButtonData = mapButtonData;
        this.button = button;
        this.buttonBlink = button.gameObject.AddComponent<ButtonBlink>();
    }

	public InFlowsheetAreaButton(InMapAreaButtonData mapButtonData, InteractionButton button) : base(button.gameObject)
	{
		this.mapButtonData = mapButtonData;
		this.interactionButton = button;
		this.buttonBlink = interactionButton.gameObject.AddComponent<ButtonBlink>();
	}

    public string SceneID { get { return mapButtonData.sceneID; } }

    public bool HasMapButtonObject()
    {
        return go != null;
    }

    public void Initialize()
    {
        if (PlatformConfigurator.Instance.ISVR)
        {
			if (mapButtonData.default_properties.default_colors != null)
				this.ChangeButtonColorScheme(mapButtonData.default_properties.default_colors);

			this.interactionButton.OnPress += OnClick;
		}
        else
        {
			if (mapButtonData.default_properties.default_colors != null)
				this.ChangeButtonColorScheme(mapButtonData.default_properties.default_colors);

			this.button.onClick.AddListener(OnClick);
		}
    }

    public void MarkVisited()
    {
        this.ChangeButtonColorScheme(mapButtonData.default_properties.marked_colors);
    }

    private void ChangeButtonColorScheme(ButtonColors buttonColors)
    {
        if (PlatformConfigurator.Instance.ISVR)
        {
            // In VR the glow component's hover and press colors are the base color multiplied
            // channel by channel, so base (0.2, 0.6, 0.6) with highlighted (0.5, 0.5, 0.5) gives
            // hover (0.1, 0.3, 0.3).
            go.GetComponentInChildren<Image>().color = buttonColors.base_color;

            var glow = interactionButton.GetComponent<SimpleInteractionGlow>();
            
            glow.defaultColor = buttonColors.base_color;
            glow.primaryHoverColor = buttonColors.base_color * buttonColors.highlighted;
           	glow.pressedColor = buttonColors.base_color * buttonColors.pressed;
        }
        else
        {
            go.transform.GetChild(0).GetComponent<Image>().color = buttonColors.base_color;
            // ColorBlock is a struct, so it is copied, edited and assigned back; editing
            // button.colors in place would not change the button.
            ColorBlock buttonColorValues = button.colors;
            buttonColorValues.normalColor = buttonColors.normal;
            buttonColorValues.highlightedColor = buttonColors.highlighted;
            buttonColorValues.pressedColor = buttonColors.pressed;
            button.colors = buttonColorValues;
        }
    }

    public void OnClick()
    {
        // The press event is raised before the scene change request, each to whatever listeners
        // EventManager holds.
        EventManager.Instance.TriggerEvent(new MapButtonPressedEvent());
        EventManager.Instance.TriggerEvent(new ChangeSceneEvent(SceneID));
    }

    public void Blink()
    {
        buttonBlink.Blink(mapButtonData.default_properties.default_colors.base_color, mapButtonData.default_properties.marked_colors.base_color);
    }

    private IEnumerator BlinkImage(Image image)
    {
        float duration = 1f;
        int colorIndex = 0;

        Color[] colors = { mapButtonData.default_properties.default_colors.base_color, mapButtonData.default_properties.marked_colors.base_color };

        while (true)
        {
            image.color = colors[colorIndex];
            colorIndex = ++colorIndex % colors.Length;
            yield return new WaitForSeconds(duration);
        }
    }

    public void StopBlinking()
    {
        // Stops the blink first, then applies the marked colors so the button ends in its visited
        // look instead of a mid-blink color.
        buttonBlink.StopBlinking();

        MarkVisited();

    }
}
