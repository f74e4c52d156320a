using UnityEngine;
using Xunit;

// The engine stand-in is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test begins from a reset engine, empty PlayerPrefs and the game's static state as a fresh
/// start leaves it, and does the host's part: it creates the objects that a scene holds.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Random.InitState(1);
        Exit.stopAtLoading = false;
        AdsController._AdsController = null;
        ConsoliAds.onRewardedVideoAdCompletedEvent = null;
    }

    protected static GameObject Make(string name, string tag = null, GameObject parent = null, bool active = true)
    {
        GameObject go = Scenes.Make(name, parent, active);
        go.tag = tag ?? go.tag;
        return go;
    }

    // An object that a dragged tool is reported to touch: a trigger collider with the tag.
    protected static GameObject Target(string tag, string name = null, GameObject parent = null)
    {
        GameObject go = Make(name ?? tag, tag, parent);
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        return go;
    }

    protected static Camera MainCamera()
    {
        GameObject go = Make("Main Camera", "MainCamera");
        go.transform.position = new Vector3(0, 0, -10);
        return go.AddComponent<Camera>();
    }

    protected static bool Logged(string line) => Engine.Log.Contains(line);
}
