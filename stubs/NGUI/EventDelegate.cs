// Stand-in for NGUI's EventDelegate: a parameterless method, by name, on a target behaviour, as set in
// the inspector for a button's click or a picker's change.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;

    public EventDelegate()
    {
    }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public void Execute()
    {
        if (target == null || string.IsNullOrEmpty(methodName))
        {
            return;
        }
        MethodInfo method = target.GetType().GetMethod(methodName,
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
        if (method == null)
        {
            Debug.LogError("EventDelegate: no method " + methodName + " on " + target.GetType().Name);
            return;
        }
        method.Invoke(target, null);
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        // A copy: a delegate may change the list.
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null)
            {
                del.Execute();
            }
        }
    }
}
