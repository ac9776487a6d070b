// Shared by the tests: a fresh start of the host, typed commands, and lookups in the loaded scene.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    /// <summary>Boots the host (which resets the engine and the game's static flags) on the main menu.</summary>
    public static void Menu() => Host.Boot();

    /// <summary>Boots and clicks Play, then lets the arena start.</summary>
    public static void Arena()
    {
        Host.Boot();
        Do("click Play", "wait 0.1");
    }

    public static string Do(params string[] commands) => string.Concat(commands.Select(Host.Execute));

    public static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

    public static T Find<T>(string tag) where T : Component => GameObject.FindGameObjectWithTag(tag)?.GetComponent<T>();

    public static PlayerController Player => Find<PlayerController>("Player");

    public static void Near(Vector3 expected, Vector3 actual, float within = 0.01f)
        => Assert.True((expected - actual).magnitude < within, $"expected {expected}, got {actual}");
}
