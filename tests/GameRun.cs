using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using PhotonStandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// The engine stand-in and the game's singletons are static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Test helper: the program started as the host starts it, in a temporary working directory, with every error and
// exception the game logs recorded. As a new process would, it starts with the engine reset and no mission objectives
// (the game keeps them in a static list, which it clears only at game over).
public sealed class GameRun : IDisposable
{
    public readonly string WorkDir;
    public readonly List<string> Errors = new List<string>();
    readonly string m_Previous;

    public GameRun()
    {
        m_Previous = Directory.GetCurrentDirectory();
        WorkDir = Directory.CreateTempSubdirectory("game-run-").FullName;
        Directory.SetCurrentDirectory(WorkDir);
        Engine.Reset();
        // A screen's cached quality setting (a static of the game's, -1 until the first screen reads it) starts empty,
        // as in a new program: kept from an earlier run, it changes the random draws, so runs would not repeat.
        typeof(PLUIScreen).GetField("SavedQualityLevel", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -1);
        Engine.SeedRandom(1);
        LocalCloud.Reset();
        PLMissionObjective.ClearObjectives();
        Application.logMessageReceived += Record;
        GameHost.Boot();
    }

    void Record(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Exception || type == LogType.Error)
        {
            Errors.Add(type + ": " + condition + "\n" + stackTrace);
        }
    }

    // The program quit and started again in the same working directory (the files it wrote are kept).
    public void Restart()
    {
        Engine.Reset();
        LocalCloud.Reset();
        PLMissionObjective.ClearObjectives();
        GameHost.Boot();
    }

    public void Frames(int count)
    {
        GameHost.Run(count);
    }

    // Runs frames until the condition holds; false if it still doesn't after maxFrames.
    public bool RunUntil(Func<bool> condition, int maxFrames)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            if (condition())
            {
                return true;
            }
            GameHost.Run(1);
        }
        return condition();
    }

    public string PathOf(string file)
    {
        return Path.Combine(WorkDir, file);
    }

    public void Dispose()
    {
        Application.logMessageReceived -= Record;
        Engine.Reset();
        LocalCloud.Reset();
        Directory.SetCurrentDirectory(m_Previous);
        Directory.Delete(WorkDir, true);
    }
}
