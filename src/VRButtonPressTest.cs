/*
 * Press handler that only writes a message to the Unity console.
 */
using UnityEngine;

public class VRButtonPressTest : MonoBehaviour {

    public void OnPress() {
        Debug.Log("button pressed");
    }
}
