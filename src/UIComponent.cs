using UnityEngine;
using System.Collections.Generic;
using ui;

/// <summary>
/// Base of the game's windows. UIManager calls open once the window is instantiated and its
/// callbacks have run; open ends in onOpenComplete, after which isOpenedUI is true until close.
/// close ends in onCloseComplete, which runs the registered close callbacks and hands the window
/// back to UIManager, which keeps a cached window for reuse and destroys any other.
/// </summary>
public class UIComponent : MonoBehaviour
{
    protected bool isOpened = false;
    protected bool isClosing = false;

    private List<OnCloseComplete> closeCompleteList = new List<OnCloseComplete>();
    private OnOpenComplete openComplete;

    // A window's parts are made as it is made (the formation screen asks for its hero-head cache in its
    // opener's onInstantiated, before any Start).
    protected virtual void Awake()
    {
        Init();
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
    }

    public virtual void Init()
    {
    }

    public virtual void open()
    {
        isClosing = false;
        gameObject.SetActive(true);
        onOpenComplete();
    }

    public virtual void onOpenComplete()
    {
        isOpened = true;
        if (openComplete != null)
        {
            OnOpenComplete callback = openComplete;
            openComplete = null;
            callback(gameObject);
        }
    }

    public virtual void close()
    {
        // A second close while the first is still running does nothing.
        if (isClosing)
        {
            return;
        }
        isClosing = true;
        isOpened = false;
        onCloseComplete();
    }

    public virtual void onCloseComplete()
    {
        List<OnCloseComplete> callbacks = new List<OnCloseComplete>(closeCompleteList);
        closeCompleteList.Clear();
        foreach (OnCloseComplete callback in callbacks)
        {
            callback();
        }
        UIManager.getInstance().recycleUI(gameObject);
    }

    public bool isOpenedUI()
    {
        return isOpened;
    }

    public void AddOnCloseComplete(OnCloseComplete callback)
    {
        closeCompleteList.Add(callback);
    }

    internal void setOpenComplete(OnOpenComplete openComplete)
    {
        this.openComplete = openComplete;
    }
}
