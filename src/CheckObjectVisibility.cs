/*
 * Logs the object's name and its renderer's visible flag whenever Unity reports that the renderer
 * has entered or left any camera's view.
 */
using UnityEngine;

public class CheckObjectVisibility : MonoBehaviour
{
    void OnBecameVisible()
    {
        Debug.Log(gameObject.name + " is visible");
        Debug.Log("renderer isVisible: " + gameObject.GetComponent<Renderer>().isVisible);
    }

    void OnBecameInvisible()
    {
        Debug.Log(gameObject.name + " is invisible");
        Debug.Log("renderer isVisible: " + gameObject.GetComponent<Renderer>().isVisible);
    }

}
