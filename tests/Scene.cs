using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test on an empty engine with a fresh save folder.</summary>
public abstract class Scene : IDisposable
{
    /// <summary>The layer the tests' ground and walls are on.</summary>
    protected const int GroundLayer = 8;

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

    /// <summary>A new component T on a new object, after the other components given.</summary>
    protected static T Add<T>(string name, Transform parent = null, params Type[] more) where T : Component { return Make(name, parent, more).AddComponent<T>(); }

    /// <summary>A new object at (x, y) with a w by h box collider, then the given components.</summary>
    protected static GameObject Box(string name, Transform parent, float x, float y, float w, float h, bool trigger, params Type[] components)
    {
        GameObject go = Make(name, parent);
        go.transform.position = new Vector3(x, y);
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>A new child of parent at local (x, y).</summary>
    protected static Transform Child(string name, GameObject parent, float x, float y)
    {
        Transform t = Make(name, parent.transform).transform;
        t.localPosition = new Vector3(x, y);
        return t;
    }

    /// <summary>Holds the button through one frame.</summary>
    protected static void Press(string button) { Input.SetButton(button, true); EngineLoop.Frame(); Input.SetButton(button, false); }
}
