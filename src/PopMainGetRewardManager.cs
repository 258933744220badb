/*
 * Shows a reward pop-up for a single GameValue passed at position 0 of open's list argument.
 * initData picks the icon sprite from MenuData.ResName by the value's type and shows the amount as
 * text. The close button is the only control.
 */
using System.Collections.Generic;
using UnityEngine;
using CYMEZO.Game;
using ui;

public class PopMainGetRewardManager : PopManager
{
    protected const string UI_PREFAB = "PopMainGetRewardMenu";

    protected PopMainGetRewardMenu menu;
    protected GameObject window;
    protected bool needRefresh = false;
    protected bool MenuLoaded = false;
    private float lastTime = 0;
    private GameValue RewardValue;

    public PopMainGetRewardManager()
    {
    }
    public override void destory(object arg)
    {
        if (menu != null)
        {
            menu.close();
        }
        GameObject.Destroy(gameObject);
    }

    public override void open(object arg)
    {
        if (arg != null)
        {
            List<object> a = (List<object>)arg;
            if (a[0] != null)
            {
                RewardValue = (GameValue)a[0];
            }
        }
        UIManager.getInstance().openUI(new string[]{UI_PREFAB}, onOpenCompleted, new OnInstantiateOver[]{onInstantiated}, anchor, true);
    }

    private void onOpenCompleted(GameObject go)
    {

    }

    private void onInstantiated(GameObject window)
    {
        this.window = window;
        if (this.window != null)
        {
            menu = this.window.GetComponent<PopMainGetRewardMenu>();
            menu.registerCloseClick(new OnEvent(close));
            MenuLoaded = true;
            needRefresh = true;
            initData();
        }
    }

    private void initData()
    {
        // If no reward was passed, the window keeps its prefab's default icon and label.
        if (menu != null && RewardValue != null)
        {            
            // The Type's integer value is used directly as an index into ResName.
            menu.ResIcon.spriteName = MenuData.ResName[(int)RewardValue.Type];
            menu.setRewardGet(string.Empty + RewardValue.Value);
        }
    }
}
