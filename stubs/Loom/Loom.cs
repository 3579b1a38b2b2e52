// Stand-in for the Loom main-thread helper: queued actions run in the next Update of a hidden
// "Loom" object made on first use.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Loom : MonoBehaviour
{
    private static readonly List<Action> queue = new List<Action>();
    private static Loom instance;

    public static void RunOnMainThread(Action action)
    {
        lock (queue)
        {
            queue.Add(action);
            if (instance == null)
            {
                GameObject go = new GameObject("Loom");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<Loom>();
            }
        }
    }

    private void Update()
    {
        Action[] actions;
        lock (queue)
        {
            actions = queue.ToArray();
            queue.Clear();
        }
        foreach (Action action in actions)
        {
            action();
        }
    }
}
