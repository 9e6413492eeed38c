/*
 * Wraps a Button3D on the aerial map as a map element whose press raises a map button pressed
 * event and then a change-scene event for its scene ID. The same object also supplies an
 * InteractionButton, which only the VR branches use. Initialize subscribes the click to whichever
 * input the platform uses and writes Name onto the button's label. Visited and blinking looks go
 * to the SimpleInteractionGlow in VR and to Button3D itself on desktop.
 */
using UnityEngine;

public class AppendingMapAreaButton : MapElement, IMapButton
{
    public AppendingAreaButtonData MapButtonData { get; private set; }
    public string SceneID { get { return MapButtonData.sceneID; } }

    private Button3D button3D;
    private Leap.Unity.Interaction.InteractionButton interactionButton;

    public AppendingMapAreaButton(AppendingAreaButtonData mapButtonData, Button3D button3D) : base(button3D.gameObject)
    {
        MapButtonData = mapButtonData;
        Name = mapButtonData.name;
        Position = mapButtonData.position;

        this.button3D = button3D;
        // GetComponent gives null if the prefab has no InteractionButton. The field is read only
        // when ISVR is set.
        interactionButton = button3D.GetComponent<Leap.Unity.Interaction.InteractionButton>();
    }

    public void MarkVisited()
    {
        if (PlatformConfigurator.Instance.ISVR)
        {
            // The same colour as Button3D's default markedNormalColor, so both platforms show
            // visited buttons alike.
            button3D.GetComponent<SimpleInteractionGlow>().defaultColor = new Color(0.2f, 0.4f, 0.4f, 1f);
        }
        else
        {
            button3D.MarkVisited();
        }
            
    }

    public void Blink()
    {
        if (PlatformConfigurator.Instance.ISVR)
        {
            // Alternates between opaque black and the visited colour.
            button3D.GetComponent<SimpleInteractionGlow>().Blink(new Color(0, 0, 0, 1f), new Color(0.2f, 0.4f, 0.4f, 1f));
        }
        else
        {
            // Button3D only sets a flag here. Its blink coroutine starts the next time the object
            // is enabled.
            button3D.Blink();
        }
    }

    public void StopBlinking()
    {
        if (PlatformConfigurator.Instance.ISVR)
        {
            button3D.GetComponent<SimpleInteractionGlow>().StopBlinking();
        }
        else
        {
            button3D.StopBlinking();
        }
    }

    public void Initialize()
    {
        if (PlatformConfigurator.Instance.ISVR)
        {
            // Each call adds another handler, so Initialize should run once per button.
            interactionButton.OnPress += OnClick;
        }
        else
        {
            button3D.OnClick.AddListener(OnClick);
        }

        button3D.SetText(Name);
    }

    public bool HasMapButtonObject()
    {
        return false;
    }

    public void AddEventCamera(Camera eventCamera)
    { }

    public void OnClick()
    {
        EventManager.Instance.TriggerEvent(new MapButtonPressedEvent());
        EventManager.Instance.TriggerEvent(new ChangeSceneEvent(SceneID));
    }
}
