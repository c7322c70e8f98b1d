using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Engine state is static: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a scene of the game from empty prefs, as the player would, and keeps what it prints.</summary>
static class Play
{
    public static readonly Color Green = new Color(0f, 1f, 0f), Red = new Color(1f, 0f, 0f), Blue = new Color(0f, 0f, 1f);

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

    public static string Text(string name) => Get<Text>(name).text;

    public static float Z(string name) => Scenes.Find(name).transform.position.z;

    public static void Key(KeyCode key)
    {
        Engine.Press(key);
        Engine.Frame();
    }

    /// <summary>Runs frames until the condition holds; fails after a minute of game time.</summary>
    public static void Until(Func<bool> condition)
    {
        for (int frame = 0; !condition(); frame++)
        {
            Assert.True(frame < 3000, "it never happened");
            Engine.Frame();
        }
    }

    /// <summary>The gear indicator is showing and has that colour.</summary>
    public static bool Light(Color color) => Active("gearVisualImg") && Get<Image>("gearVisualImg").color.Equals(color);

    /// <summary>Shifts up each time the light turns green, until the condition holds.</summary>
    public static void Drive(Func<bool> until)
    {
        Until(() =>
        {
            if (Light(Green))
                Engine.Press(KeyCode.G);
            return until();
        });
    }

    public static void DriveToFinish() => Drive(() => SimpleCarController.raceOver);
}
