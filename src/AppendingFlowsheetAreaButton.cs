/*
 * Wraps a flowsheet button GameObject as a map element that sends a map button pressed event and
 * then a change-scene event for its scene ID. There are two constructors: one for a desktop UI
 * Button, with Text and Icon as direct children and a FlowsheetButtonColorBehaviour, and one for a
 * VR InteractionButton, with Text and Icon under a Canvas child. Every later method branches on
 * ISVR. So the constructor used must match the platform: the VR path sets only interactionButton,
 * and the desktop path sets only button and the colour behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using Leap.Unity.Interaction;

public class AppendingFlowsheetAreaButton : MapElement, IMapButton
{
    public string SceneID { get { return MapButtonData.sceneID; } }

    public AppendingAreaButtonData MapButtonData { get; private set; }

    private Text buttonText;
    private Image icon;

    private Button button;
    private InteractionButton interactionButton;

    private FlowsheetButtonColorBehaviour flowsheetButtonColorBehaviour;

    public AppendingFlowsheetAreaButton(AppendingAreaButtonData mapButtonData, Button button) : base(button.gameObject)
    {
        MapButtonData = mapButtonData;
        Name = mapButtonData.name;
        Position = mapButtonData.position;

        this.button = button;
        buttonText = go.transform.Find("Text").GetComponent<Text>();
        icon = go.transform.Find("Icon").GetComponent<Image>();
        flowsheetButtonColorBehaviour = go.GetComponent<FlowsheetButtonColorBehaviour>();
    }

    public AppendingFlowsheetAreaButton(AppendingAreaButtonData mapButtonData, InteractionButton button) : base(button.gameObject)
    {
        MapButtonData = mapButtonData;
        Name = mapButtonData.name;
        Position = mapButtonData.position;

        interactionButton = button;
        buttonText = go.transform.Find("Canvas").Find("Text").GetComponent<Text>();
        icon = go.transform.Find("Canvas").Find("Icon").GetComponent<Image>();
	}

	public bool HasMapButtonObject()
    {
        return false;
    }

    public void Initialize()
    {
        // The label always comes from the data name. Each call adds another listener, so calling
        // this twice makes one press change scene twice.
        buttonText.text = MapButtonData.name;

        if (PlatformConfigurator.Instance.ISVR)
        {
            interactionButton.OnPress += OnClick;
        }
        else
        {
            button.onClick.AddListener(OnClick);
        }
    }

    public void AddIcon(Sprite sprite)
    {
        icon.sprite = sprite;
    }

    public void OnClick()
    {
        // The pressed event is raised before the scene change request, so listeners see the press
        // while the current scene is still active.
        EventManager.Instance.TriggerEvent(new MapButtonPressedEvent());
        EventManager.Instance.TriggerEvent(new ChangeSceneEvent(SceneID));
    }

    public void MarkVisited()
    {
        if (PlatformConfigurator.Instance.ISVR)
        {
            // Only the glow's resting colour changes. It is the same teal that Blink uses as its
            // second colour.
            interactionButton.GetComponent<SimpleInteractionGlow>().defaultColor = new Color(0f, 0.4f, 0.4f, 0.5f);
        }
        else
        {
            flowsheetButtonColorBehaviour.MarkVisited(); ;
        }
        
    }

    public void Blink()
    {
        if (PlatformConfigurator.Instance.ISVR)
        {
            // Alternates between fully transparent and the visited colour.
            interactionButton.GetComponent<SimpleInteractionGlow>().Blink(new Color(0f, 0f, 0f, 0f), new Color(0f, 0.4f, 0.4f, 0.5f));
        }
        else
        {
            flowsheetButtonColorBehaviour.Blink(new Color(0, 0, 0, 0f), new Color(0.3f, 0.6f, 0.6f, 0.4f));
        }
    }

    public void StopBlinking()
    {
        if (PlatformConfigurator.Instance.ISVR)
        {
            interactionButton.GetComponent<SimpleInteractionGlow>().StopBlinking();
            // In VR, stopping the blink also marks the button visited, so the glow does not stay
            // on the last blink colour. On desktop this is left to the colour behaviour.
            MarkVisited();
        }
        else
        {
            flowsheetButtonColorBehaviour.StopBlinking();
        }
    }
}
