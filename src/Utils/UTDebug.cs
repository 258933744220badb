using UnityEngine;

/// <summary>
/// Debug output of the UI tools; writes through Debug.Log.
/// </summary>
public static class UTDebug
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }
}
