// What every test shares: a clean engine, game state and saved progress to start from, and the log.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GlobalInfo;
using UnityEngine;
using Xunit;

// The engine's statics are shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter Log = new StringWriter();

    protected GameTest()
    {
        File.Delete("PlayerPrefs.txt");
        EngineHost.Reset();
        MainGameInfo.currentLevel = GameLevel.FirstStage;
        MainGameInfo.maxLevelIndex = 0;
        MainGameInfo.missionend = MainGameInfo.pauseFlag = MainGameInfo.heliDestroyed = false;
        Console.SetOut(Log);
    }

    public void Dispose() => Console.SetOut(console);

    /// <summary>Lays out the script's scene as the example does, and plays the steps.</summary>
    protected static T Lay<T>(params string[] steps) where T : MonoBehaviour
    {
        var script = (T)Scene.Lay(typeof(T).Name);
        foreach (string step in steps) Assert.True(Scene.Play(step), step);
        return script;
    }

    /// <summary>A field of a script, private ones too; null when it has none.</summary>
    protected static object Get(object owner, string field) =>
        owner.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(owner);

    protected static GameObject MainCamera()
    {
        var view = new GameObject("view") { tag = "MainCamera" };
        view.AddComponent<Camera>();
        return view;
    }

    protected static int Count(string name) => EngineHost.Objects.Count(g => g.name == name);
}
