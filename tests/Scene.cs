using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test on an empty engine with a fresh save folder.</summary>
public abstract class Scene : IDisposable
{
    protected Scene()
    {
        EngineLoop.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    }

    public void Dispose() { EngineLoop.Reset(); }

    /// <summary>A new object with the given components, under parent where given.</summary>
    protected static GameObject Make(string name, Transform parent = null, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent;
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>Runs n frames.</summary>
    protected static void F(int n = 1) { EngineLoop.Frames(n); }

    /// <summary>Holds the button through one frame.</summary>
    protected static void Press(string button) { Input.SetButton(button, true); EngineLoop.Frame(); Input.SetButton(button, false); }
}
