// Stand-in for LeanTween 1.x (the string-callback API): tweens, linear over game time, that send a
// value to a method by name on an object each frame (and an "onComplete" method at the end), or move
// a transform. A hidden runner object drives them every frame.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps tweens in a static list that a hidden runner object, made on the first tween and kept
/// across scene loads, steps every frame: each step adds the frame time, applies the progress
/// clamped to 0..1, drops a tween whose target is destroyed, and removes a finished one before
/// sending its onComplete; a zero-length tween finishes on its first step.
/// </summary>
public static class LeanTween
{
    private class Tween
    {
        public int Id;
        public GameObject Target;
        public float Time;
        public float Elapsed;
        public Action<float> Apply; // given the progress 0..1
        public string OnComplete;
    }

    private static readonly List<Tween> Tweens = new List<Tween>();
    private static int _lastId;
    private static LeanTweenRunner _runner;

    public static int value(GameObject gameObject, string callOnUpdate, float from, float to, float time)
    {
        return value(gameObject, callOnUpdate, from, to, time, null);
    }

    public static int value(GameObject gameObject, string callOnUpdate, float from, float to, float time, Hashtable optional)
    {
        string onComplete = optional != null ? optional["onComplete"] as string : null;
        return Add(gameObject, time, t => gameObject.SendMessage(callOnUpdate, t < 1f ? from + (to - from) * t : to), onComplete);
    }

    public static int move(GameObject gameObject, Vector3 to, float time)
    {
        Transform transform = gameObject.transform;
        Vector3 from = transform.position;
        return Add(gameObject, time, t => transform.position = Vector3.Lerp(from, to, t), null);
    }

    public static int moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Transform transform = gameObject.transform;
        Vector3 from = transform.localPosition;
        return Add(gameObject, time, t => transform.localPosition = Vector3.Lerp(from, to, t), null);
    }

    public static void cancel(GameObject gameObject)
    {
        Tweens.RemoveAll(tween => tween.Target == gameObject);
    }

    public static void cancel(GameObject gameObject, int id)
    {
        Tweens.RemoveAll(tween => tween.Target == gameObject && tween.Id == id);
    }

    private static int Add(GameObject gameObject, float time, Action<float> apply, string onComplete)
    {
        if (_runner == null)
        {
            GameObject runner = new GameObject("~LeanTween");
            UnityEngine.Object.DontDestroyOnLoad(runner);
            _runner = runner.AddComponent<LeanTweenRunner>();
        }
        Tween tween = new Tween { Id = ++_lastId, Target = gameObject, Time = time, Apply = apply, OnComplete = onComplete };
        Tweens.Add(tween);
        return tween.Id;
    }

    internal static void Step(float deltaTime)
    {
        // A copy: callbacks may start or cancel tweens.
        foreach (Tween tween in Tweens.ToArray())
        {
            if (!Tweens.Contains(tween))
            {
                continue;
            }
            if (tween.Target == null)
            {
                Tweens.Remove(tween);
                continue;
            }
            tween.Elapsed += deltaTime;
            float progress = tween.Time > 0f ? Mathf.Clamp01(tween.Elapsed / tween.Time) : 1f;
            tween.Apply(progress);
            if (progress >= 1f)
            {
                Tweens.Remove(tween);
                if (tween.OnComplete != null)
                {
                    tween.Target.SendMessage(tween.OnComplete);
                }
            }
        }
    }
}

// Advances LeanTween's tweens each frame.
internal class LeanTweenRunner : MonoBehaviour
{
    void Update()
    {
        LeanTween.Step(Time.deltaTime);
    }
}
