using System.IO;
using UnityEngine;
using Xunit;

// The engine and the game keep static state, so the scenes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A small scene loaded as the engine loads one: objects built under an inactive root, components
/// added and their fields set, then activated. Each test gets a fresh engine and data folder.
/// </summary>
public abstract class Scene
{
    protected readonly GameObject root;

    protected Scene()
    {
        Host.Reset();
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        root = new GameObject("Scene");
        root.SetActive(false);
    }

    protected GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.SetParent((parent ?? root).transform);
        return g;
    }

    protected static T Add<T>(GameObject g, params (string field, object value)[] fields) where T : Component, new()
    {
        var c = g.AddComponent<T>();
        foreach (var (field, value) in fields)
            Host.Set(c, field, value);
        return c;
    }

    /// <summary>Sets each named clip field to a one-second clip of the same name.</summary>
    protected static void Clips(object target, params string[] fields)
    {
        foreach (var field in fields)
            Host.Set(target, field, Clip(field));
    }

    protected static AudioClip Clip(string name, float seconds = 1) => AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);

    protected static string Playing(AudioSource source) => source.isPlaying ? source.clip.name : null;

    protected void Load() => root.SetActive(true);

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Host.Frame(0.02f);
    }

    /// <summary>The player's ball, with its body and collider.</summary>
    protected ballController Ball(GameObject parent = null, string tag = "Player")
    {
        var ball = Make("Ball", parent, tag);
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<Collider>();
        return Add<ballController>(ball, ("speed", 10f));
    }

    protected Collider Surface(string tag) => Make(tag, null, tag).AddComponent<Collider>();
}
