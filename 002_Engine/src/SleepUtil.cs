/*
 * Keeps a shared static list of game objects, with no duplicates, so that Sleep deactivates all of
 * them and WakeUp reactivates them in one call each.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public static class SleepUtil
{
    public static List<GameObject> Objects = new List<GameObject>();

    public static void Register(GameObject obj)
    {
        if (!Objects.Contains(obj))
        {
            Objects.Add(obj);
        }
    }

    public static void Sleep()
    {
        Objects.ForEach(o => o.SetActive(false));
    }

    public static void WakeUp()
    {
        Objects.ForEach(o => o.SetActive(true));
    }

    public static void Unregister(GameObject obj)
    {
        if (Objects.Contains(obj))
        {
            Objects.Remove(obj);
        }
    }
}
