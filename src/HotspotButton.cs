/*
 * Base hotspot button. Initialize caches the parent and GameObject, records the button's index,
 * turns raycasting on and scales the button up. SetHotspotCommand stores a Command and first gives
 * window, video player and audio commands this button's index, plus its position for window
 * commands. ExecuteCommand runs the stored command.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HotspotButton : MonoBehaviour
{
    [SerializeField]
    protected Text hotspotText;

    private int hotspotButtonIndex;
    private Command command;
    protected Transform parentTransform;
    private GameObject go;

    [SerializeField]
    private Image img;

    protected bool raycasterIsActive;



    public virtual void Initialize(int hotspotButtonIndex)
    {
        // Hotspot buttons no longer have a canvas, its parent does.
        parentTransform = transform.parent;

        go = gameObject;
        this.hotspotButtonIndex = hotspotButtonIndex;
        raycasterIsActive = true;
        SetScaleAfterSphereChange();
    }

    public void SetActive(bool value)
    {
        // Until Initialize has cached go, this falls back to the component's own gameObject.
        if (go == null)
        {
            gameObject.SetActive(value);
            return;
        }
        go.SetActive(value);
    }

    private void SetScaleAfterSphereChange()
    {
        // 200 / 5 is integer division giving 40, so a local scale of 0.01 becomes 0.4; each call
        // to Initialize multiplies the scale again.
        transform.localScale = transform.localScale * (200 / 5); // With the new spheres we need to change scales of hotspots, 5 is the scale of the previous sphere
    }

    public void LocateHotspot(TransformProperties tp)
    {
        // Positions use the same factor of 40 as the scale, e.g. (0,0,1) becomes (0,0,40).
        transform.position = tp.Position * (200 / 5);
        transform.rotation = tp.Rotation;
    }

    public void SetHotspotCommand(Command command)
    {
        // Only exact types match, so a subclass of these commands is stored without getting the
        // index. For window commands GetPosition is read now, so the stored position only matches
        // the final one if LocateHotspot has already run.
        if (command.GetType() == typeof(WindowHotspotCommand))
        {
            ((WindowHotspotCommand)command).AddHotspotPositionForWindowLocation(GetPosition());
            ((WindowHotspotCommand)command).AddHotspotButtonIndex(hotspotButtonIndex);
        }
		else if (command.GetType() == typeof(VideoPlayerHotspotCommand))
		{
			((VideoPlayerHotspotCommand)command).AddHotspotButtonIndex(hotspotButtonIndex);
		}
		else if (command.GetType() == typeof(AudioHotspotCommand))
		{
			((AudioHotspotCommand)command).HotspotButtonIndex = hotspotButtonIndex;
		}
		this.command = command;
    }

    public void SetHotspotName(string name)
    {
        hotspotText.text = name;
    }
    




    public Vector3 GetPosition()
    {
        return transform.position;
    }

    public Command GetHotspotCommand()
    {
        return command;
    }

    public void ExecuteCommand()
    {
        command.Execute();
    }

    public void SetHotspotIcon(Sprite hotspotIcon)
    {
        img.sprite = hotspotIcon;
    }

    public void SetRaycasterActive(bool value)
    {
        raycasterIsActive = value;
    }
}
