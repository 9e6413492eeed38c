// Stand-in for the Oculus Integration's OVRRaycaster: holds the gaze pointer object; no headset, so it casts nothing.
using UnityEngine;

public class OVRRaycaster : MonoBehaviour
{
    public GameObject pointer;
}
