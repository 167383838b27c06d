using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game as the example does, with a new engine and data folder.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        Engine.Reset();
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        UIManager.returning = false;
        Console.SetOut(log);
        Host.Start();
    }

    public void Dispose()
    {
        Engine.Reset();
    }

    protected static PlayerData Data { get { return PlayerData.instance; } }
    protected static string Status { get { return Host.Status(); } }

    protected static void Run(params string[] lines)
    {
        foreach (var line in lines) Host.Run(line);
    }

    /// <summary>Quits and starts again on the same data folder.</summary>
    protected static void Restart()
    {
        Engine.Reset();
        Host.Start();
    }

    protected static void EnterLevel(int level)
    {
        Run("click Play", "click Level" + level, "wait 62");
    }

    protected static Transform Find(string name)
    {
        return GameObject.Find(name).transform;
    }

    protected static T FindObject<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    protected static void Place(string name, float x, float y, float z)
    {
        Find(name).position = new Vector3(x, y, z);
    }
}
