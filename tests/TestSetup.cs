using System;
using System.IO;
using System.Reflection;
using NUnit.Framework;
using UnityEngine;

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
/// Puts the engine stand-in, the player prefs and the project's singletons back to a fresh start.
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
}
