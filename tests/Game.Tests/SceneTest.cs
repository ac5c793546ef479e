/*
 * Shared base for the game's tests: each instance gets its own saved-data file and a freshly built
 * scene, and the static helpers reach the game's singletons and parts of a top.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in's world is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test gets fresh saved data and the example's scene, loaded.</summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        // A new random temp file name, so keys saved by earlier tests are not in it.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        DemoScene.Build();
    }

    protected static PlayerManager Players => Singleton<PlayerManager>.Instance;
    protected static DataManager Data => Singleton<DataManager>.Instance;
    protected static GameObject Human => Players.human;

    protected static void Run(float seconds)
    {
        // Steps in 0.05 s ticks until the summed time reaches seconds, so Run(0.05f) is one tick
        // and Run(1f) about twenty.
        for (float t = 0; t < seconds; t += 0.05f) Host.Step(0.05f);
    }

    protected static void StartRound()
    {
        // One step before pressing Start, so the scene has run its first update.
        Run(0.05f);
        DemoScene.startButton.Press();
    }

    /// <summary>
    /// Face and Down both look under the top's Animator child, which carries the top's visible
    /// parts.
    /// </summary>
    protected static Sprite Face(GameObject top) => top.transform.GetComponentInChildren<Animator>().transform.Find("Sprite").GetComponent<SpriteRenderer>().sprite;

    protected static Renderer Down(GameObject top) => top.transform.GetComponentInChildren<Animator>().transform.Find("Group01/Down").GetComponent<Renderer>();

    protected static string Text(Transform t) => t.GetComponent<Text>().text;
}
