using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine and GlobalData are static, as in Unity: one game at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the example's scenes as a player would: keys, pointer events and frames at 30 fps.
/// </summary>
static class Game
{
    public static void Start()
    {
        typeof(GlobalData).TypeInitializer.Invoke(null, null);
        Scenes.Start();
        Engine.Frame();
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++) Engine.Frame();
    }

    public static void Press(KeyCode key)
    {
        Engine.KeyDown(key);
        Engine.KeyUp(key);
        Engine.Frame();
    }

    /// <summary>
    /// Runs frames until the condition holds and returns how many it took.
    /// </summary>
    public static int Until(Func<bool> condition, int most = 600)
    {
        int n = 0;
        while (!condition())
        {
            Assert.True(++n <= most, "not reached in time");
            Engine.Frame();
        }
        return n;
    }

    public static int State => GlobalData.g_iActiveState;
    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    public static Transform Player => Find<Player>().transform;
}
