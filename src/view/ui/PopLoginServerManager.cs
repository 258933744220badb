/*
 * Shows a server selection list on a menu that already exists in the scene and is handed in
 * through open. open and setArgs take the same first three positional arguments (selection
 * callback, last server index, server status list), and both end up in initData, which fills the
 * list and the header for the last-used server. Choosing a server forwards the click argument to
 * the callback and then closes.
 */
using UnityEngine;
using System.Collections.Generic;

using utils;
using model;
using ui;


namespace view.ui
{
public class PopLoginServerManager : PopManager
{
	protected const string UI_PREFAB = "PopLoginServerMenu";
	
    protected PopLoginServerMenu menu;
    protected GameObject window;
	
	protected OnEvent setCallBack;

    private List<CYMEZO.Utils.GameServerStatus> ServerNames;
    /// <summary>
    /// -1 means no last server, and initData then shows a blank name, description and status.
    /// </summary>
    private int LastServerIdx = -1;
	
	public PopLoginServerManager()
	{}
	
    private void onOpenCompleted(GameObject go)
    {
    }
	private void onInstantiated(GameObject window)
    {
        this.window = window;
        if (this.window != null)
        {
            menu = this.window.GetComponent<PopLoginServerMenu>();
            menu.registServerClick(onSetClick);
            menu.registCloseClick(close);
            initData();
        }
    }
    private void onSetClick(System.Object arg)
    {
        if (setCallBack != null)
            setCallBack(arg);
        close(null);
    }
	private void initData()
    {
        if (menu != null)
        {
            if (ServerNames != null)
            {
                menu.updateList(ServerNames);
            }
            // The index is used only when it falls inside the list: index 2 needs at least three
            // servers.
            if (LastServerIdx > -1 && ServerNames.Count > LastServerIdx)
            {
                menu.setServerName(ServerNames[LastServerIdx].name);
                menu.setServerDesc(ServerNames[LastServerIdx].desc);
                // Busy servers show the busy text in red; all others show the new text in green.
                if (ServerNames[LastServerIdx].isBusy)
                {
                    menu.setServerStatus(TxtConstants.TXT_SERVERSTATUS_BUSY, Color.red);
                }
                else
                    menu.setServerStatus(TxtConstants.TXT_SERVERSTATUS_NEW, Color.green);
            }
            else
            {
                menu.setServerName(string.Empty);
                menu.setServerDesc(string.Empty);
                menu.setServerStatus(string.Empty, Color.green);
            }
        }
    }

    /// <summary>
    /// Updates the arguments of an already open menu. Unlike open it takes no menu and calls
    /// initData directly, which does nothing while menu is null.
    /// </summary>
    public void setArgs(System.Object arg)
    {
        if (arg != null)
        {
            List<System.Object> args = (List<System.Object>)arg;
            if (args[0] != null)
                setCallBack = (OnEvent)args[0];
            if (args[1] != null)
                LastServerIdx = (int)args[1];
            if (args[2] != null)
                ServerNames = (List<CYMEZO.Utils.GameServerStatus>)args[2];
        }
        initData();
    }

    public override void open(System.Object arg)
    {
        if (arg != null)
        {
            List<System.Object> args = (List<System.Object>)arg;
            if (args[0] != null)
                setCallBack = (OnEvent)args[0];
            if (args[1] != null)
                LastServerIdx = (int)args[1];
            if (args[2] != null)
                ServerNames = (List<CYMEZO.Utils.GameServerStatus>)args[2];
            if (args[3] != null)
            {
                // The fourth argument supplies the scene menu; it is activated and then passed to
                // onInstantiated as if it had just been instantiated.
                menu = (PopLoginServerMenu)args[3];
                menu.gameObject.SetActive(true);
                onInstantiated(menu.gameObject);
            }
        }
    }

    public override void destory(System.Object arg)
    {
        if (menu != null)
        {
            // The menu was handed in by open, so it is only deactivated, while this manager's own
            // object is destroyed.
            menu.gameObject.SetActive(false);
        }
        GameObject.Destroy(gameObject);
    }
}
}
