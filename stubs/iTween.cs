// Stand-in for iTween's ValueTo: a value tweened linearly over game time from "from" to "to" in
// "time" seconds, sent each frame to the "onupdate" method by name on the object. A hidden runner
// object drives the tweens every frame.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
    private class Tween
    {
        public GameObject Target;
        public float From;
        public float To;
        public float Time;
        public float Elapsed;
        public string OnUpdate;
    }

    private static readonly List<Tween> Tweens = new List<Tween>();
    private static iTweenRunner _runner;

    public static void ValueTo(GameObject target, Hashtable args)
    {
        if (_runner == null)
        {
            GameObject runner = new GameObject("~iTween");
            UnityEngine.Object.DontDestroyOnLoad(runner);
            _runner = runner.AddComponent<iTweenRunner>();
        }
        Tweens.Add(new Tween
        {
            Target = target,
            From = Convert.ToSingle(args["from"]),
            To = Convert.ToSingle(args["to"]),
            Time = Convert.ToSingle(args["time"]),
            OnUpdate = args["onupdate"] as string
        });
    }

    internal static void Step(float deltaTime)
    {
        // A copy: an update may start another tween.
        foreach (Tween tween in Tweens.ToArray())
        {
            if (tween.Target == null)
            {
                Tweens.Remove(tween);
                continue;
            }
            tween.Elapsed += deltaTime;
            float progress = tween.Time > 0f ? Mathf.Clamp01(tween.Elapsed / tween.Time) : 1f;
            if (progress >= 1f)
            {
                Tweens.Remove(tween);
            }
            if (tween.OnUpdate != null)
            {
                tween.Target.SendMessage(tween.OnUpdate, progress < 1f ? tween.From + (tween.To - tween.From) * progress : tween.To);
            }
        }
    }
}

// Advances iTween's tweens each frame.
internal class iTweenRunner : MonoBehaviour
{
    void Update()
    {
        iTween.Step(Time.deltaTime);
    }
}
