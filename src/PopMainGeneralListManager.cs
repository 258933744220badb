/*
 * Shows a caller-supplied list of string pairs. open takes a set callback, a close callback and
 * the dictionary. The menu's set button closes the pop-up and forwards its argument to the set
 * callback, and the close callback fires once the menu finishes closing. When the dictionary is
 * empty, a hint label is shown instead of the list.
 */
using System.Collections.Generic;
using UnityEngine;
using model;
using ui;
using utils;

public class PopMainGeneralListManager : PopManager
{
    protected const string UI_PREFAB = "PopMainGeneralList";

    protected PopFormationMenu menu;
    protected GameObject window;
    protected OnEvent setCallBack;
    protected OnEvent closeCallBack;
    public Transform parent;
    private Configuration config;
    /// <summary>
    /// Starts empty, so when no dictionary is passed the hint is shown.
    /// </summary>
    private Dictionary<string, string> stringList = new Dictionary<string, string>();
    
    public PopMainGeneralListManager()
    {
    }

    private void onOpenCompleted(GameObject go)
    {

    }

    private void onInstantiated(GameObject window)
    {
        this.window = window;
        if (this.window != null)
        {
            window.transform.localPosition = new Vector3(0f, 0f, -3000f);
            menu = this.window.GetComponent<PopFormationMenu>();
            menu.registFormSetClick(new OnEvent(onSetClick));
            menu.registCloseClick(new OnEvent(close));
            menu.AddOnCloseComplete(onClose);
            initData();
        }
    }

    /// <summary>
    /// Runs when the menu reports that closing has completed, both after the close button and after
    /// onSetClick.
    /// </summary>
    private void onClose()
    {
        if (closeCallBack != null)
        {
            closeCallBack(null);
        }
    }

    /// <summary>
    /// Closes first, then forwards the menu's argument unchanged to setCallBack.
    /// </summary>
    private void onSetClick(object arg)
    {
        close(null);
        if (setCallBack != null)
        {
            setCallBack(arg);
        }
    }

    private void initData()
    {
        if (menu != null)
        {
            if (stringList.Count > 0)
            {
                // The dictionary goes to the menu with null as the second argument, and the hint
                // is hidden.
                menu.updateList(stringList, null);
                NGUItools.ShowGameObject(menu.labelHint, false, 0f);
            }
            else
            {
                NGUItools.ShowGameObject(menu.labelHint, true, 0f);
            }
        }
    }

    public override void open(object arg)
    {
        if (arg != null)
        {
            // Expects three entries: the set callback, the close callback and the dictionary; null
            // entries are skipped.
            List<object> a = (List<object>)arg;
            if (a[0] != null)
            {
                setCallBack = (OnEvent)a[0];
            }
            if (a[1] != null)
            {
                closeCallBack = (OnEvent)a[1];
            }
            if (a[2] != null)
            {
                stringList = (Dictionary<string, string>)a[2];
            }

        }
        UIManager.getInstance().openUI(UI_PREFAB, onOpenCompleted, onInstantiated, anchor);
    }
    public override void destory(object arg)
    {
        if(menu != null)
        {
            menu.close();
        }
        GameObject.Destroy(gameObject);
    }

}
