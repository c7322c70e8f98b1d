using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Engine state is static: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene of the game from empty prefs, as the player would, and keeps what it prints.</summary>
static class Play
{
    public static StringWriter Output { get; private set; }

    public static void Start(string scene, params (string key, int value)[] prefs)
    {
        Engine.Reset();
        foreach ((string key, int value) in prefs)
            PlayerPrefs.SetInt(key, value);
        Output = new StringWriter();
        Console.SetOut(Output);
        Scenes.Start(scene);
    }

    public static T Get<T>(string name) where T : class => Scenes.Find<T>(name);

    public static bool Active(string name) => Scenes.Find(name).activeInHierarchy;

    public static GameObject[] All(string name) => Engine.Objects.Where(o => o.name == name).ToArray();

    public static void Key(KeyCode key)
    {
        Engine.Press(key);
        Engine.Frame();
    }
}
