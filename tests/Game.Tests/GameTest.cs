// Test base: each test starts from a clean stand-in, the game's statics as at launch, and the host's
// own scenes; it fails when a script throws, as Unity would log it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BaseGame;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;
using Unity.Notifications.Android;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    static readonly Dictionary<FieldInfo, object> launchStatics = typeof(GameManager).Assembly.GetTypes()
        .Where(t => !t.IsGenericTypeDefinition)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .ToDictionary(f => f, f => f.GetValue(null) is Array a ? a.Clone() : f.GetValue(null));

    readonly List<Exception> thrown = new List<Exception>();

    protected GameTest()
    {
        Engine.Reset();
        foreach (var pair in launchStatics)
        {
            pair.Key.SetValue(null, pair.Value is Array a ? a.Clone() : pair.Value);
        }
        FirebaseAnalytics.Logged.Clear();
        AndroidNotificationCenter.Scheduled.Clear();
        Engine.ScriptException += thrown.Add;
        Scenes.Register(PromoServer.Start());
    }

    public void Dispose()
    {
        Engine.ScriptException -= thrown.Add;
        Assert.Empty(thrown);
    }

    /// Loads a scene and runs its first frames, so every Start has run and the start page shows.
    protected static void Load(string scene)
    {
        Scenes.Load(scene);
        Engine.Run(0.1f);
    }

    /// Loads the Game scene at the given saved progress.
    protected static void Race(int level = 1)
    {
        PlayerPrefs.SetInt(GameEnums.levelsCompleted, level);
        Load(UIHandlerBase.GameSceneName);
    }

    protected static void Wait(float seconds) => Engine.Run(seconds);

    protected static void Click(string name)
    {
        Button button = Commands.FindButton(name);
        Assert.True(button != null, "no button " + name);
        Engine.Click(button);
        Engine.Frame();
    }

    protected static bool Shown(string name) => Engine.Objects.Any(g => g.name == name && g.activeInHierarchy);

    protected static GameObject Named(string name) => Engine.Objects.First(g => g.name == name);

    protected static string TextOf(string name) => Named(name).GetComponent<Text>().text;

    protected static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    protected static int Progress => PlayerPrefs.GetInt(GameEnums.levelsCompleted, 1);

    /// Runs frames until the condition holds, at most the given seconds; returns whether it held.
    protected static bool RunUntil(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds / Engine.FrameTime; i++)
        {
            if (condition()) return true;
            Engine.Frame();
        }
        return condition();
    }

    /// Wins the race under way with a tap at the step; ends on the level-complete page or the chest room.
    protected static void WinRace()
    {
        Player player = GameManager.Instance._player;
        Wait(1);
        Assert.True(RunUntil(() => player._animator.GetBool("idle") && player.isGrounded, 10), "the player never reached the step");
        Click("Tap");
        Assert.True(RunUntil(() => Shown("LevelComplete") || Shown("ChestRoom"), 30), "no level-complete page");
    }

    /// The stand-ins' lines ([ads], [url], ...) printed while the action runs.
    protected static string Out(Action action)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { action(); } finally { Console.SetOut(console); }
        return output.ToString();
    }
}
