/*
 * Shows the rewards from an auto-battle run: money, experience and reward items. open takes
 * resource rewards, item rewards, a close callback and the experience amount, and loads the menu
 * with hero-head and equipment-item prefabs. Update calls refreshData once all three prefabs have
 * been instantiated and a refresh is pending.
 */
using System.Collections.Generic;
using UnityEngine;
using CYMEZO.Game;
using DrasaNia.Framework;

public class PopBattleRushResultPanel : PopManager
{
    #region property

    protected const string UI_PREFAB = "PopBattleRushResultMenu";
    protected const string HEROITEM_PREFAB = "heroHeadPrefab";
    protected const string EQUIPMERGEITEM_PREFAB = "equipItemPrefab";

    protected PopBattleRushResultMenu menu;
    protected HeroHeadPrefab heroList;

    protected GameObject window = null;
    protected GameObject[] heroItems = null;
    protected GameObject playerHead = null;
    protected GameObject[] equipMergeItems = null;
    protected EquipItemPrefab equipMergeList;

    protected bool needRefresh = false;
    protected bool MenuLoaded = false;
    protected bool HeadLoaded = false;
    protected bool ItemLoaded = false;

    protected OnEvent buttonClose;

    /// <summary>
    /// Experience shown by refreshData; stays 0 when open gets no value at index 3.
    /// </summary>
    private int expReward;
    private List<ItemReward> ItemRewards = new List<ItemReward>();
    private List<GameValue> ResRewards = new List<GameValue>();

    #endregion

    void Update()
    {
        if (needRefresh && MenuLoaded && HeadLoaded && ItemLoaded)
        {
            refreshData();
            needRefresh = false;
        }
    }

    public override void destory(object arg)
    {
        if (menu != null)
        {
            menu.close();
        }
        if (heroList != null)
        {
            heroList.close();
        }
      
        if (equipMergeList != null)
        {
            equipMergeList.close();
        }
        GameObject.Destroy(gameObject);
    }

    public override void open(object arg)
    {
        if (arg != null)
        {
            // Expects at least four entries; index 3 must hold a boxed int, because it is unboxed
            // directly.
            List<object> args = (List<object>)arg;
            if (args[0] != null)
            {
                ResRewards = (List<GameValue>)args[0];
            }
            if (args[1] != null)
            {
                ItemRewards = (List<ItemReward>)args[1];
            }
            if (args[2] != null)
            {
                buttonClose = (OnEvent)args[2];
            }
            if (args[3] != null)
            {
                expReward = (int)args[3];
                Debug.Log("expReward"+expReward);
            }
        }

        string[] name = new string[3] { UI_PREFAB, HEROITEM_PREFAB, EQUIPMERGEITEM_PREFAB };
        ui.OnInstantiateOver[] func = new ui.OnInstantiateOver[3] { onInstantiated, onHeroItemInstantiated, onEquipItemInstantiated };
        ui.UIManager.getInstance().openUI(name, onOpenCompleted, func, anchor);

    }

    // 打开界面交互结束回调
    private void onOpenCompleted(GameObject go)
    {
      
    }

    /// <summary>
    /// The panel does not close itself here; it only forwards the click to the caller's callback.
    /// </summary>
    private void onCloseClick(object arg)
    {
        if (buttonClose != null)
        {
            buttonClose(arg);
        }
    }

    // 资源加载成功回调
    private void onInstantiated(GameObject window)
    {
        this.window = window;
        if (this.window != null)
        {
            menu = this.window.GetComponent<PopBattleRushResultMenu>();
            menu.registCenterButtonClick(onCloseClick);

            MenuLoaded = true;

            // Only the menu flag is set here; Update also waits for the hero-head and equipment
            // prefab callbacks.
            needRefresh = true;
        }
    }

    //heroUI
    private void onHeroItemInstantiated(GameObject heroItem)
    {
        if (heroItem != null)
        {
            heroList = heroItem.GetComponent<HeroHeadPrefab>();
            heroItems = heroList.atlasPrefab;

            HeadLoaded = true;
        }
    }

    //equipUI
    private void onEquipItemInstantiated(GameObject equipItem)
    {
        if (equipItem != null)
        {
            equipMergeList = equipItem.GetComponent<EquipItemPrefab>();
            equipMergeItems = equipMergeList.atlasPrefab;

            ItemLoaded = true;
        }
    }

    protected void refreshData()
    {
        if (menu != null)
        {
            // setMoney is called once for each Money entry, in list order; other resource types
            // are not shown.
            if (ResRewards.Count > 0)
            {
                foreach (GameValue gv in ResRewards)
                {
                    if (gv.Type == GameValueType.Money)
                    {
                        menu.setMoney(gv.Value);
                    }
                }
            }

            // Experience is set even when no money or items were given.
            menu.setExp(expReward);

            // The item grid is updated only when there is at least one item reward.
            if (ItemRewards.Count > 0)
            {
                Debug.Log("update~~~");
                menu.updateItem(ItemRewards);
            }
        }
    }
}
