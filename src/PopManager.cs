/*
 * Base class for the pop-up managers. close asks MainUIManager to close this pop-up by uiname and
 * does nothing while uiname is null. The other lifecycle methods only log a warning until a
 * subclass overrides them.
 */
using UnityEngine;
using ui;
using utils;

public class PopManager : MonoBehaviour , IUIManager
{
    public Transform anchor;

    public string uiname;

    public virtual void close(object arg = null)
    {
        if (uiname != null)
            MainUIManager.getInstence().closePopWindows(this, arg, uiname);
    }

    public virtual void open(object arg)
    {
        Debug.LogWarning("open do nothing");
    }

    public virtual void reopen(object arg = null)
    {
        Debug.LogWarning("reopen do nothing");
    }

    public virtual void destory(object arg)
    {
        Debug.LogWarning("destory do nothing");
    }
	
	public virtual void hide(object arg = null)
    {
        Debug.LogWarning("hide do nothing");
    }
}
