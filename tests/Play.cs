using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The scripts share static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the start does, each time as a fresh process would: every static back to its
/// first value, and a save folder of the test's own (a new one unless a restart names the old).
/// </summary>
static class Play
{
    static readonly Dictionary<FieldInfo, object> firstValues = typeof(MainScript).Assembly.GetTypes()
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(f => !f.IsInitOnly && !f.IsLiteral && !f.DeclaringType.IsGenericTypeDefinition)
        .ToDictionary(f => f, f => f.GetValue(null));

    public static StringWriter Log;

    public static Scene Start(string saveFolder = null)
    {
        foreach (var (field, value) in firstValues)
            field.SetValue(null, value is IEnumerable && !(value is Array) && !(value is string) ? Activator.CreateInstance(value.GetType()) : value);
        Application.persistentDataPath = saveFolder ?? Path.Combine(Path.GetTempPath(), "cubes-test-" + Guid.NewGuid());
        Console.SetOut(Log = new StringWriter());
        return Scene.Build();
    }

    /// <summary>Runs the commands one by one and returns what the last one shows.</summary>
    public static string Run(this Scene scene, params string[] commands)
    {
        string screen = null;
        foreach (var command in commands)
            screen = scene.Run(command);
        return screen;
    }

    /// <summary>Opens every level up to the given one, as earlier wins would.</summary>
    public static void Open(this Scene scene, int level)
    {
        for (int n = 0; n < level - 1; n++)
            PlayerVals.current.LevelStars[n / 25, n % 25] = 1;
        scene.RunFrames(1);
    }

    public static PlayerVals Saved()
    {
        var playing = PlayerVals.current;
        new PlayerVals();
        GameIO.Load();
        var saved = PlayerVals.current;
        PlayerVals.current = playing;
        return saved;
    }
}
