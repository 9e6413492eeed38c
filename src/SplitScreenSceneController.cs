/*
 * Creates one VRDesktopController and one VRHeadsetController in Awake and keeps them in private
 * fields.
 */
using UnityEngine;

public class SplitScreenSceneController : MonoBehaviour
{
    private VRDesktopController vrDesktopController;
    private VRHeadsetController vrHeadsetController;

    private void Awake()
    {
        vrDesktopController = new VRDesktopController();

        vrHeadsetController = new VRHeadsetController();
    }
}
