using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using NUnit.Framework;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs before any test: player prefs and persistent data go to a folder of the test run.
/// </summary>
[SetUpFixture]
public class TestRunSetup
{
    [OneTimeSetUp]
    public void SetPersistentDataPath()
    {
        string path = Path.Combine(Path.GetTempPath(), "tour-tests-" + Environment.ProcessId);
        Directory.CreateDirectory(path);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", path);
    }
}

/// <summary>
/// Puts the engine stand-in, the player prefs and the project's singletons back to a fresh start,
/// and builds the plain objects that stand in for a scene's.
/// </summary>
public static class TestSetup
{
    public static void Reset()
    {
        Frames.Reset();
        PlayerPrefs.DeleteAll();
        foreach (Type type in typeof(AppModes).Assembly.GetTypes())
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.FieldType == type && !field.IsInitOnly && !field.IsLiteral && !type.IsGenericTypeDefinition)
                {
                    field.SetValue(null, null);
                }
            }
        }
    }

    /// <summary>
    /// A new object named after T, carrying T with its inspector fields set before it wakes, as the
    /// engine sets them: the object made inactive, the component added, the fields set, then the
    /// object activated.
    /// </summary>
    public static T CreateSceneObject<T>(params (string field, object value)[] values) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        T component = go.AddComponent<T>();
        SetFields(component, values);
        go.SetActive(true);
        return component;
    }

    /// <summary>
    /// Sets inspector fields of target (serialized, often private, maybe declared on a base class),
    /// as the scene would; returns target.
    /// </summary>
    public static T SetFields<T>(T target, params (string field, object value)[] values)
    {
        foreach (var (field, value) in values)
        {
            FindField(target.GetType(), field).SetValue(target, value);
        }
        return target;
    }

    /// <summary>
    /// The messages of the exceptions logged while action runs.
    /// </summary>
    public static List<string> ExceptionsLoggedBy(Action action)
    {
        List<string> exceptions = new List<string>();
        Action<string, LogType> onLogged = (message, type) => { if (type == LogType.Exception) exceptions.Add(message); };
        Debug.Logged += onLogged;
        action();
        Debug.Logged -= onLogged;
        return exceptions;
    }

    /// <summary>
    /// The value of a field of target (often private, maybe declared on a base class).
    /// </summary>
    public static T GetField<T>(object target, string field)
    {
        return (T)FindField(target.GetType(), field).GetValue(target);
    }

    /// <summary>
    /// The instance field of the name, public or not, on type or on the nearest base type that has one.
    /// </summary>
    static FieldInfo FindField(Type type, string name)
    {
        for (Type declaring = type; declaring != null; declaring = declaring.BaseType)
        {
            FieldInfo field = declaring.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (field != null)
            {
                return field;
            }
        }
        throw new MissingFieldException(type.Name, name);
    }

    /// <summary>
    /// The object at path ("A/B/C") under parent, made where missing together with its missing
    /// parents as RectTransform objects, with the components added. Under a null parent the path
    /// starts at the object that GameObject.Find gives for its first name.
    /// </summary>
    public static GameObject Child(Transform parent, string path, params Type[] components)
    {
        return Child<RectTransform>(parent, path, components);
    }

    /// <summary>
    /// The object at path under parent as Child above, with the missing objects made with a
    /// TTransform: Transform for plain objects, RectTransform for UI objects.
    /// </summary>
    public static GameObject Child<TTransform>(Transform parent, string path, params Type[] components) where TTransform : Transform
    {
        Transform transform = parent;
        foreach (string name in path.Split('/'))
        {
            Transform child = transform == null ? GameObject.Find(name)?.transform : transform.Find(name);
            if (child == null)
            {
                child = new GameObject(name, typeof(TTransform)).transform;
                child.SetParent(transform, false);
            }
            transform = child;
        }
        foreach (Type component in components)
        {
            transform.gameObject.AddComponent(component);
        }
        return transform.gameObject;
    }

    /// <summary>
    /// The prefab of the name: the child of prefabs (kept inactive, so that only the clones wake)
    /// with the components added, put in Resources under "Prefabs/" and its name.
    /// </summary>
    public static GameObject Prefab(Transform prefabs, string name, params Type[] components)
    {
        GameObject prefab = Child(prefabs, name, components);
        Resources.Content["Prefabs/" + name] = prefab;
        return prefab;
    }

    /// <summary>
    /// The desktop panel view prefab with the bars, page and zoom buttons that DesktopPanelView finds.
    /// </summary>
    public static void DesktopPanelViewPrefab(Transform prefabs)
    {
        Transform view = Prefab(prefabs, "DesktopPanelView").transform;
        Child(view, "UpperBar/Text", typeof(Text));
        Child(view, "UpperBar/BackButton", typeof(Button));
        Child(view, "UpperBar/ExitButton", typeof(Button));
        Child(view, "Page", typeof(Image));
        Child(view, "Page/Scroll View", typeof(ScrollRect));
        Child(view, "Page/Scroll View/Viewport", typeof(Mask), typeof(Image));
        Child(view, "ToolBar/ZoomBar/IncreaseButton", typeof(Button));
        Child(view, "ToolBar/ZoomBar/DecreaseButton", typeof(Button));
        Child(view, "ToolBar/ZoomBar/Percentage", typeof(Text));
    }
}
