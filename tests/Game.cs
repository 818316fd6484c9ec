using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The engine and GlobalData are static, as in Unity: one game at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the example's scenes as a player would: keys, pointer events and frames at 30 fps.
/// </summary>
static class Game
{
    // GlobalData as a new process has it.
    static readonly (FieldInfo field, object value)[] initial = typeof(GlobalData).GetFields(BindingFlags.Public | BindingFlags.Static)
        .Where(f => !f.IsLiteral).Select(f => (f, f.GetValue(null))).ToArray();

    public static void Start()
    {
        Reset();
        Scenes.Start();
        Engine.Frame();
    }

    public static void Reset()
    {
        foreach (var (field, value) in initial) field.SetValue(null, value);
    }

    // A scene load at the end of the first frame, its Start on the second.
    public static void Load(int scene, float playerX)
    {
        GlobalData.g_fPlayerX = playerX;
        SceneManager.LoadScene(scene);
        Frames(2);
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
    /// Presses F and runs frames until the candle is lit and the player stands again.
    /// </summary>
    public static void LightTheCandle()
    {
        Press(KeyCode.F);
        Until(() => State == Define.STAND && GlobalData.g_bHandLightOn);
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

    public static void Hold(params KeyCode[] keys)
    {
        foreach (KeyCode key in keys) Engine.KeyDown(key);
    }

    public static void Release(params KeyCode[] keys)
    {
        foreach (KeyCode key in keys) Engine.KeyUp(key);
    }

    public static int State => GlobalData.g_iActiveState;
    public static int Clip => Find<Player>().GetComponent<Animator>().GetInteger("AnimationID");
    public static Transform PlayerTransform => Find<Player>().transform;
    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    /// <summary>
    /// A component of the scene object with this name.
    /// </summary>
    public static T Get<T>(string name) => Array.Find(Object.FindObjectsOfType<Transform>(), t => t.name == name).GetComponent<T>();
}
