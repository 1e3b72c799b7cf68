using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's scene is one for the whole process, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene with a seeded Random.
/// </summary>
public abstract class SceneTest
{
    protected const float Frame = 1f / 60;

    protected SceneTest()
    {
        Engine.Reset();
        Random.InitState(7);
    }

    /// <summary>
    /// The whole scene of the example, loaded and run for its first frame.
    /// </summary>
    protected static GameScene LoadScene()
    {
        GameScene scene = GameScene.Build();
        Engine.Load();
        Engine.Step(Frame);
        return scene;
    }

    /// <summary>
    /// The object named GameManager with a PlayerController and PeopleTraffic; returns the saucer.
    /// </summary>
    protected static GameObject Player(Vector3 position)
    {
        var manager = GameScene.Obj("GameManager", position);
        manager.AddComponent<PeopleTraffic>();
        return manager.AddComponent<PlayerController>().player = GameScene.Obj("Saucer", position);
    }

    protected static void Play(float seconds) => Program.Play(seconds);

    protected static object Field(object target, string name)
        => target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
}
