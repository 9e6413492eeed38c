/*
 * Places a VR window from its model's position, rotation and size, and wires its close button
 * during initialization. Initialize must run before Config, because Config writes through the
 * cached transform that Initialize sets.
 */
using UnityEngine;

public class VRWindowView : WindowView
{
    [SerializeField]
    private RectTransform backgroundRectTransform;
    [SerializeField]
    private WindowCloseButtonView closeButtonView;

    private Transform windowViewTransform;

    public override void Initialize(int index)
    {
        base.Initialize(index);
        windowViewTransform = transform;
        // Each Initialize call adds another close handler.
        AddEvents();
    }

    private void AddEvents()
    {
        closeButtonView.CloseButtonPressed += OnCloseButtonPressed;
    }

    public override void Config(Window window, int viewIndex)
    {
        base.Config(window, viewIndex);
        SetPosition(window.Position);
        SetRotation(window.Rotation);
        SetSize(window.WindowSize);
    }

    private void SetPosition(Vector3 position)
    {
        windowViewTransform.position = position;
    }

    private void SetRotation(Quaternion rotation)
    {
        windowViewTransform.rotation = rotation;
    }

    private void SetSize(WindowSize size)
    {
        // Only the background is resized; the window's own transform scale is left as it is.
        backgroundRectTransform.sizeDelta = new Vector2(size.width, size.height);
    }
}
