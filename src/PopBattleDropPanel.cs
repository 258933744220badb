/*
 * Shows which hero and equipment drops a campaign can give and greys the ones not yet in the
 * campaign's drop history. open takes a list holding the campaign history and a close callback,
 * then loads only the menu prefab. onInstantiated sets all three loaded flags together, so Update
 * calls refreshData once the menu exists.
 */
using COTK;
using model;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CYMEZO.Game;
using DrasaNia.Framework;

public class PopBattleDropPanel : PopManager
{
    #region property

    protected const string UI_PREFAB = "PopBattleDropMenu";
    protected const string HEROITEM_PREFAB = "heroHeadPrefab";
    protected const string EQUIPMERGEITEM_PREFAB = "equipItemPrefab";

    protected PopBattleDropMenu menu;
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

    private CampaignHistory campaign;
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
            // Expects at least two entries: index 0 is the CampaignHistory and index 1 is the
            // callback for the menu's centre button; a null entry leaves its field as it was.
            List<object> args = (List<object>)arg;
            if (args[0] != null)
            {
                campaign = (CampaignHistory)args[0];
            }
            if (args[1] != null)
            {
                buttonClose = (OnEvent)args[1];
            }
        }

        string[] name = new string[1] { UI_PREFAB };
        ui.OnInstantiateOver[] func = new ui.OnInstantiateOver[1] { onInstantiated };
        ui.UIManager.getInstance().openUI(name, onOpenCompleted, func, anchor);
    }

    // 打开界面交互结束回调
    private void onOpenCompleted(GameObject go)
    {
        
    }

    /// <summary>
    /// The panel does not close itself here; it only forwards the click argument to the caller's
    /// callback.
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
            menu = this.window.GetComponent<PopBattleDropMenu>();
            menu.registCenterButtonClick(onCloseClick);

            MenuLoaded = true;

            // Both item flags are set here too, because open requests only the menu prefab;
            // without them Update's four-flag check would not pass.
            needRefresh = true;
            ItemLoaded = true;
            HeadLoaded = true;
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
            // Swaps the stored campaign for the player's current history entry with the same
            // CampaignID, if one exists, so the greying uses the latest drop history; campaign
            // must already be set by open.
            CampaignHistory tmp = LocalCache.Gamer.CampaignHistoryList.Find(c => c.CampaignID == campaign.CampaignID);
            if (tmp != null) { campaign = tmp; }
            List<GameObject> window_ls = new List<GameObject>();

            
            List<ItemDrop> heroDropList = campaign.Data.HeroDropList;
            List<ItemDrop> equipDropList = campaign.Data.ItemDropList;

            menu.UpdateHeroList(heroDropList);
            menu.UpdateEquipList(equipDropList);

            // A drop stays in colour when its item ID is in DropHistoryList and is greyed
            // otherwise; hero fragments also hide their level display.
            foreach (HeroHeadComponent heroCom in menu.heroUIList.heroComs)
            {
                if (campaign.DropHistoryList.Contains(heroCom.getHero().itemID))
                {
                    heroCom.setGrey(false);
                }
                else
                {
                    heroCom.setGrey(true);
                }
                if (heroCom.getHero().type == ContainerType.HERO_FRAGMENT)
                {
                    heroCom.levelInfo.gameObject.SetActive(false);
                }
            }

            foreach (EquipItemComponent itemCom in menu.equipUIList.itemComs)
            {
                if (campaign.DropHistoryList.Contains(itemCom.getEquipItem().ItemID))
                {
                    itemCom.setGrey(false);
                }
                else
                {
                    itemCom.setGrey(true);
                }
            }
        }
    }
}
