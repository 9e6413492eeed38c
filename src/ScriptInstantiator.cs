/*
 * Builds test instances of MonoBehaviour types. Each instance is cloned from the Resources prefab
 * "Prefabs/<TypeName>" when one exists, or is otherwise a new empty GameObject. The component is
 * added if missing, and a public Start is invoked through reflection so setup runs at once. Every
 * created object is tracked so that CleanUp can destroy them all immediately.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class ScriptInstantiator
{
    private List<GameObject> GameObjects { get; set; }

    public ScriptInstantiator()
    {
        GameObjects = new List<GameObject>();
    }

    public T InstantiateScript<T>() where T : MonoBehaviour
    {
        GameObject gameObject;
        Object prefab = Resources.Load("Prefabs/" + typeof(T).Name);
        if (prefab == null)
        {
            gameObject = new GameObject();
        }
        else
        {
            gameObject = Object.Instantiate(Resources.Load("Prefabs/" + typeof(T).Name)) as GameObject;
        }
        // The suffix marks the object as created here.
        gameObject.name = typeof(T).Name + " (Test)";
        var script = gameObject.GetComponent<T>();
        if (script == null)
        {
            script = gameObject.AddComponent<T>();
        }
        // GetMethod without binding flags finds only public methods, so a private Start is not
        // invoked here.
        MethodInfo startMethod = typeof(T).GetMethod("Start");
        if (startMethod != null)
        {
            startMethod.Invoke(script, null);
        }
        GameObjects.Add(gameObject);
        return script;
    }

    public void CleanUp()
    {
        foreach (GameObject r in GameObjects)
        {
            // DestroyImmediate is used so the objects are removed at once, including outside play
            // mode.
            Object.DestroyImmediate(r);
        }
        GameObjects.Clear();
    }
}
