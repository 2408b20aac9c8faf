using System;
using UnityEngine;
using Xunit;

// The engine's scene, time and log are shared: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the example's scene with the host's commands; no script may throw.</summary>
public abstract class Play : IDisposable
{
    protected readonly Player player = new Player();

    protected void Run(params string[] commands)
    {
        foreach (string command in commands) player.Run(command);
    }

    protected T Get<T>(string name) where T : Component { return player.Find(name).GetComponent<T>(); }
    protected static int Logged(string text) { return Debug.lines.FindAll(l => l.Contains(text)).Count; }
    protected float Alpha(string panel) { return Get<UIPanel>(panel).alpha; }

    protected void ToExperience()
    {
        Run("tap VRInstructionsButton", "wait 1.2", "tap VRTutorialButton", "wait 1.2");
    }

    protected void ToAR()
    {
        ToExperience();
        Run("tap ARButton", "wait 1.2", "tap ARInstructionsButton", "wait 1.2", "tap ARTutorialButton", "wait 2");
    }

    public void Dispose()
    {
        Assert.Empty(Debug.lines.FindAll(l => l.Contains("Exception:")));
    }
}
