// Stand-in for NGUI: EventDelegate, a behaviour's method kept by name and called when an event fires.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    /// <summary>
    /// Calls the target's method of that name that takes no arguments, private ones and those of
    /// base classes included.
    /// </summary>
    public void Execute()
    {
        if (target == null || string.IsNullOrEmpty(methodName))
        {
            return;
        }
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type type = target.GetType(); type != null; type = type.BaseType)
        {
            MethodInfo method = type.GetMethod(methodName, flags, null, Type.EmptyTypes, null);
            if (method != null)
            {
                method.Invoke(target, null);
                return;
            }
        }
        Debug.LogError("EventDelegate: " + target.GetType().Name + " has no method " + methodName);
    }

    /// <summary>
    /// Runs every delegate of the list; a callback may replace or change the list meanwhile.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null)
            {
                del.Execute();
            }
        }
    }
}
