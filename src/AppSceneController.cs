/*
 * Abstract MonoBehaviour base that subclasses fill with their own Initialize and Run steps.
 */
using UnityEngine;

public abstract class AppSceneController : MonoBehaviour {
    public abstract void Initialize();
    public abstract void Run();
}
