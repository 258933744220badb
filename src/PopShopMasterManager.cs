/*
 * Shows a reward confirmation pop-up from the "PopShopMasterMenu" prefab, driven by its
 * PopArenaRewardMenu component. open takes an optional callback as the first element of a
 * List<object> argument. Once the panel is instantiated, its reward button is wired to
 * onConfirmClick, which closes this window and then calls that callback with null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using COTK;
using model;
using COTK.Controllers;
using COTK.Game;
using CYMEZO.Game;
using ui;

/// <summary>
/// 说明：总管奖励界面
/// </summary>
public class PopShopMasterManager : PopManager
{
    /// <summary>
    /// 预设路径
    /// </summary>
    protected const String UI_PREFAB = "PopShopMasterMenu";


    protected PopArenaRewardMenu menu;

    protected GameObject window;

    private Boolean MenuLoaded = false;

    /// <summary>
    /// 点击确认后的回调
    /// </summary>
    private OnEvent onConfirm;

    public PopShopMasterManager()
    {

    }

    /// <summary>
    /// 销毁
    /// </summary>
    /// <param name="arg"></param>
    public override void destory(object arg)
    {
        if (menu != null) menu.close();
        Destroy(gameObject);
    }

    /// <summary>
    /// 打开
    /// </summary>
    /// <param name="arg"></param>
    public override void open(object arg)
    {

        if (arg != null)
        {
            List<object> lists = (List<object>)arg;
            if (lists[0] != null)
            {
                // Kept until the reward button is pressed; without a callback the button only
                // closes the window.
                onConfirm = (OnEvent)lists[0];
            }
        }

        UIManager.getInstance().openUI(new string[] { UI_PREFAB }, onOpenCompleted, new ui.OnInstantiateOver[] { onInstantiated },anchor);
    }

    /// <summary>
    /// 加载完后回调
    /// </summary>
    /// <param name="go"></param>
    private void onOpenCompleted(GameObject go)
    {
    }

    /// <summary>
    /// 初始化后的通知
    /// </summary>
    /// <param name="window"></param>
    private void onInstantiated(GameObject window)
    {
        this.window = window;

        if (this.window != null)
        {
            menu = this.window.GetComponent<PopArenaRewardMenu>();
            menu.registRewardClick(new OnEvent(onConfirmClick));
            MenuLoaded = true;
            initData();
        }
    }

    /// <summary>
    /// 初始化页面数据
    /// </summary>
    private void initData()
    {

    }

    /// <summary>
    /// 点击确认按钮
    /// </summary>
    /// <param name="arg"></param>
    private void onConfirmClick(object arg)
    {
        // close is called before the callback, which receives null rather than anything from the
        // menu.
        close(null);
        if (onConfirm != null)
        {
            onConfirm(null);
        }
    }

}
