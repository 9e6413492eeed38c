using UnityEngine;

/// <summary>
/// Base for every map input state. It holds the controller that switches states and the map
/// controller the states act on, and it requires separate mouse and keyboard handlers.
/// </summary>
public abstract class MapPeripheralInputState
{
    protected MapInputController mapInputController;
    protected MapController mapController;

    public abstract void ProcessState(MouseInput mouseInput);
    public abstract void ProcessState(KeyboardInput keyboardInput);
    public MapPeripheralInputState(MapInputController mapInputController, MapController mapController)
    {
        this.mapInputController = mapInputController;
        this.mapController = mapController;
    }
    
}
