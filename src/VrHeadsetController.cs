/*
 * Creates the headset view on construction, which subscribes that view to its events; the class
 * does nothing else.
 */
using UnityEngine;

using static LaserPointer;

public class VRHeadsetController
{
    #region Private Fields

    private VRHeadsetView vrHeadsetView;

    #endregion

    public VRHeadsetController()
    {
        vrHeadsetView = new VRHeadsetView();   
    }
}
