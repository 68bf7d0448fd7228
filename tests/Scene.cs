using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A new scene with a camera for each test, and what the scripts print.</summary>
public abstract class Scene : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter output = new StringWriter();

    protected Scene()
    {
        Engine.Clear();
        Console.SetOut(output);
        new GameObject("Camera").AddComponent<Camera>();
    }

    public void Dispose() => Console.SetOut(console);

    protected string Output => output.ToString();

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    protected static GameObject Inactive(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.transform.parent = parent;
        return go;
    }

    /// <summary>An Animator whose states are 1 s long, but "pause", which is 2 s, with the unit parameters.</summary>
    protected static Animator Animated(GameObject go, params string[] states)
    {
        var animator = go.AddComponent<Animator>();
        animator.controller = new AnimatorController
        {
            layers = new[] { Array.ConvertAll(states, s => (s, s == "pause" ? 2f : 1f)) },
            parameters = Array.ConvertAll(new[] { "move", "speed", "random" }, p => new AnimatorControllerParameter
            {
                name = p,
                type = p == "move" ? AnimatorControllerParameterType.Trigger : AnimatorControllerParameterType.Float,
            }),
        };
        return animator;
    }

    protected static string State(Animator animator) =>
        Array.Find(animator.controller.layers[0], s => Animator.StringToHash(s.name) == animator.GetCurrentAnimatorStateInfo(0).shortNameHash).name;
}

/// <summary>Waits on a coroutine as a game script would, and says when it has ended.</summary>
public class Waiter : MonoBehaviour
{
    public bool done;

    public void Wait(Coroutine routine) => StartCoroutine(Run(routine));

    IEnumerator Run(Coroutine routine)
    {
        yield return routine;
        done = true;
    }
}
