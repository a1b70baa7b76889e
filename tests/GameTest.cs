// What every test shares: a clean engine, game state and saved progress to start from, and the log.
using System;
using System.IO;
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
}
