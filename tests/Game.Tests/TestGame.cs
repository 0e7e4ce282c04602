using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new "process" of the game: its own data folder, an empty engine and no
/// singleton left over from the test before.
/// </summary>
public static class TestGame
{
    public static string Fresh()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        Restart();
        return dir;
    }

    /// <summary>Like quitting and starting again over the same data folder.</summary>
    public static void Restart()
    {
        EngineLoop.Reset();
        foreach (Type t in typeof(SaveDataManager).Assembly.GetTypes())
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (f.FieldType == t && !f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
                else if (f.GetValue(null) is IDictionary cache && f.FieldType.GetGenericArguments().Any(a => typeof(Object).IsAssignableFrom(a))) cache.Clear();
    }

    /// <summary>Sets a serialized field as the inspector would.</summary>
    public static T Set<T>(this T target, string field, object value)
    {
        BootScenes.Set(target, field, value);
        return target;
    }

    public static void Press(KeyCode key) { Input.SetKey(key, true); EngineLoop.Step(); Input.SetKey(key, false); }
}
