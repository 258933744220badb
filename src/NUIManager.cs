using UnityEngine;
using ui;

/// <summary>
/// Base for the controllers of full menus that MainUIManager.pushWindows stacks; each virtual
/// only logs a warning unless a subclass overrides it.
/// </summary>
public class NUIManager : MonoBehaviour , IUIManager
{
    public Transform anchor;

    public string uiname;

    /// <summary>
    /// True when the full-screen background was handed over by the opener, which keeps it.
    /// </summary>
    public bool isHasBG = false;

    /// <summary>
    /// Pops this menu and everything above it, then reopens the menu below.
    /// </summary>
    public virtual void close(object arg = null)
    {
        // A menu whose uiname is null cannot close itself through MainUIManager.
        if (uiname != null)
            MainUIManager.getInstence().popWindows(uiname, arg);
    }

    /// <summary>
    /// Pops this menu without reopening the one below, for a menu about to push another.
    /// </summary>
    public virtual void closeOnly(object arg)
    {
        if (uiname != null)
            MainUIManager.getInstence().popWindows(uiname, arg, false);
    }

    public virtual void open(object arg)
    {
        Debug.LogWarning("open do nothing");
    }

    public virtual void reopen(object arg)
    {
        Debug.LogWarning("reopen do nothing");
    }

    public virtual void destory(object arg)
    {
        Debug.LogWarning("destory do nothing");
    }

    public virtual void hide(object arg)
    {
        Debug.LogWarning("hide do nothing");
    }
}
