// The engine's part of the kiosk start: creates the AppController and the kiosk scene's
// controller with their inspector values, then runs frames until a scene is requested.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 3)
        {
            Console.WriteLine("usage: Example <username> <password> <tour id>");
            return 2;
        }

        string requestedScene = null;
        SceneManager.sceneLoaded += (scene, mode) => requestedScene = scene.name;

        CreateSceneObject<AppController>("AppController",
            ("isVRMode", false), ("assetSourceSelection", AssetSourceSelections.AWS));
        CreateSceneObject<SingleTourStartSceneController>("SingleTourStartSceneController",
            ("username", args[0]), ("password", args[1]), ("tourID", int.Parse(args[2])));

        Frames.RunUntil(() => requestedScene != null, 60 * 30);
        Console.WriteLine(requestedScene == null
            ? "no scene was requested"
            : "scene \"" + requestedScene + "\" requested, tour_index " + PlayerPrefs.GetInt("tour_index"));
        return requestedScene == null ? 1 : 0;
    }

    // Serialized values are in place before Awake, as when Unity loads a scene.
    static void CreateSceneObject<T>(string name, params (string field, object value)[] values) where T : MonoBehaviour
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        T component = go.AddComponent<T>();
        foreach (var (field, value) in values)
        {
            typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
        }
        go.SetActive(true);
    }
}
