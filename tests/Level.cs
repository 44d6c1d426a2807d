using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads a scene the way the start program does; leaves no PlayerPrefs file behind.
/// Screen points are the README's.</summary>
public abstract class Level : IDisposable
{
    protected const float LightX = 516, LightY = 319, RocksX = 640, RocksY = 236, SwitchX = 844, SwitchY = 441;

    protected Level(int scene = 1)
    {
        PlayerPrefs.DeleteAll();
        MainMenu.currentLevel = 1;
        Engine.BuildScene = Scenes.Build;
        Engine.Load(scene);
        Engine.Log.Clear();
    }

    public void Dispose() => PlayerPrefs.DeleteAll();

    protected static void Tap(float x, float y, float seconds = 0.1f)
    {
        Engine.Tap(x, y);
        Engine.Wait(seconds);
    }

    /// <summary>The tutorial's play button, then the countdown.</summary>
    protected static void Play()
    {
        Engine.Wait(0.1f);
        Tap(640, 568, 2.1f);
    }

    protected static int Count(string text) => Engine.Log.Count(l => l.Contains(text));
    protected static bool Saw(string text) => Count(text) > 0;
    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static TrainMovement Train(string name) => Find(name).GetComponent<TrainMovement>();
    protected static Renderer Plane(string parent) => Find(parent).transform.Find("hilight_plane").renderer;

    protected static TrainWheelsMove Lead(string train)
    {
        foreach (Transform t in Find(train).transform)
            if (t.GetComponent<TrainWheelsMove>().tipo_rueda == 0) return t.GetComponent<TrainWheelsMove>();
        return null;
    }
}
