/*
 * Shows a reward box that lists resources, experience, heroes and items. open unpacks the caller's
 * parameters and asks UIManager for three prefabs: the box, a hero head atlas and an equipment
 * item atlas, each reported to its own callback. Those callbacks set MenuLoaded, HeadLoaded and
 * ItemLoaded. Update waits until all three flags and needRefresh are true, then runs refreshData
 * once. refreshData clones one list item per reward, decorates it and hands the list to the menu
 * with a section count. The centre button invokes the caller's callback and then closes the box.
 */
using System;
using System.Collections.Generic;
using model;
using utils;

using UnityEngine;
using ui;
using view.ui;

using CYMEZO.UIData;
using CYMEZO.Game;
using model.hero;

public class PopRewardPanel : PopManager
{
    protected const string UI_PREFAB = "UIRewardBox";
    protected const string HEROITEM_PREFAB = "heroSmallHeadPrefab";
    protected const string EQUIPMERGEITEM_PREFAB = "equipItemMergePrefab";
    protected UIRewardBox menu;
    protected HeroHeadPrefab heroList;
    protected GameObject window;
    protected GameObject[] heroItems;
    protected GameObject playerHead;
    protected GameObject[] equipMergeItems;
    protected EquipItemPrefab equipMergeList;
    protected bool needRefresh = false;
    protected bool MenuLoaded = false;
    protected bool HeadLoaded = false;
    protected bool ItemLoaded = false;

    protected OnEvent buttonClose;

    /// <summary>
    /// Experience gets its own entry only when this is above zero.
    /// </summary>
    private int expReward=0;
    private List<ItemReward> ItemRewards = new List<ItemReward>();
    private List<GameValue> ResRewards = new List<GameValue>();
    /// <summary>
    /// This title is used unless the caller passes a fifth parameter.
    /// </summary>
    private string titleName = TxtConstants.TXT_GETREWARD;
    /// <summary>
    /// Starts at -1 and is set to the frame on which opening finished; nothing shown here reads it.
    /// </summary>
    private int frameCount= -1;
    public PopRewardPanel()
    {
       
    }
   void Update()
   {
       // The three prefabs arrive through separate callbacks, so refreshing waits until every one
       // has loaded; clearing needRefresh afterwards keeps the refresh to a single run.
       if (needRefresh && MenuLoaded && HeadLoaded && ItemLoaded)
       {
           refreshData();
           needRefresh = false;
       }
   }

    public override void destory(object arg)
    {
        if (menu != null)
            menu.close();
        if (heroList != null)
            heroList.close();
        if (equipMergeList != null)
            equipMergeList.close();
        Destroy(this.gameObject);
    }

    public override void open(object arg)
    {
        if (arg != null)
        {
            // Entries 0 to 3 are read unconditionally, so the list needs at least four elements;
            // only the title at index 4 is optional.
            List<object> param = (List<object>)arg;
            if (param[0] != null)
                ResRewards = (List<GameValue>)param[0];
            if (param[1] != null)
                ItemRewards = (List<ItemReward>)param[1];
            if (param[2] != null)
                buttonClose = (OnEvent)param[2];
            if(param[3] != null)
                expReward = (int)param[3];
            if (param.Count > 4 && param[4] != null)
                titleName = (string)param[4];
        }

        string[] prefabList = new string[3] { UI_PREFAB, HEROITEM_PREFAB, EQUIPMERGEITEM_PREFAB };
        OnInstantiateOver[] queueOvers = new OnInstantiateOver[3] { onInstantiated, onHeroItemInstantiated, onEquipItemInstantiated };
        UIManager.getInstance().openUI(prefabList, onOpenCompleted, queueOvers, anchor, true);
    }

    private void onOpenCompleted(GameObject go)
    {
        frameCount = Time.frameCount;
    }
	
	private void onCloseClick(object arg)
    {
        
        // The caller's callback receives the click argument before the pop-up is closed.
        if (buttonClose != null)
            buttonClose(arg);
        close(null);
    }

    private void onInstantiated(GameObject window)
    {
        this.window = window;

        if (this.window != null)
        {
            this.menu = this.window.GetComponent<UIRewardBox>();
            menu.registCenterButtonClick(onCloseClick);
            MenuLoaded = true;
            needRefresh = true;
        }
    }

    private void onHeroItemInstantiated(GameObject heroItem)
    {
        if (heroItem != null)
        {
            heroList = heroItem.GetComponent<HeroHeadPrefab>();
            // The first element of atlasPrefab is the template cloned for each hero reward in
            // refreshData.
            heroItems = heroList.atlasPrefab;
            HeadLoaded = true;
        }
    }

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
            // count goes to updateList. It grows by one for the resource section when that section
            // has entries, and by two whenever ItemRewards is non-empty, whether or not heroes or
            // items were found; for example, two resources and one item give 3.
            int count = 0;
            menu.setTitle(titleName);

            List<GameObject> objs = new List<GameObject>();
            if (ResRewards.Count > 0)
            {
                foreach (GameValue gv in ResRewards)
                {
                    // Each reward is a clone of listItem[0]; objs[0] of its UIRefrence holds the
                    // quantity label, and for heroes and items objs[1] is the slot that receives
                    // the icon.
                    GameObject iconItem = Instantiate(menu.listItem[0]) as GameObject;
                    UISprite iconSp = iconItem.GetComponent<UISprite>();
                    iconSp.spriteName = MenuData.ResName[(int)gv.Type];
                    UIRefrence iconItemRefer = iconItem.GetComponent<UIRefrence>();
                    UILabel valueLabel = iconItemRefer.objs[0].GetComponent<UILabel>();
                    // A resource with value 500 shows "x500", while the experience entry below
                    // shows the bare number.
                    valueLabel.text = "x" + gv.Value;
                    objs.Add(iconItem);
                }
            }

            if (expReward > 0)
            {
                GameObject iconItem = Instantiate(menu.listItem[0]) as GameObject;
                UISprite iconSp = iconItem.GetComponent<UISprite>();
                iconSp.spriteName = MenuData.ExpName;
                UIRefrence iconItemRefer = iconItem.GetComponent<UIRefrence>();
                UILabel valueLabel = iconItemRefer.objs[0].GetComponent<UILabel>();
                valueLabel.text = string.Empty + expReward;
                objs.Add(iconItem);
            }

            if (objs.Count > 0)
            {
                count++;
            }

            if (ItemRewards.Count > 0)
            {
                List<GameObject> iconArray = new List<GameObject>();
                // ItemHelper splits the rewards into heroes here and other items below; both use
                // the real ID from getItemRewardRealID.
                List<ItemReward> heroArray = ItemHelper.getHeroRewards(ItemRewards);

                if (heroArray.Count > 0)
                {
                    foreach (ItemReward er in heroArray)
                    {
                        GameObject iconItem = Instantiate(menu.listItem[0]) as GameObject;
                        GameObject iconPrefab = Instantiate(heroItems[0]) as GameObject;
                        HeroHeadComponent iconComponent = iconPrefab.GetComponent<HeroHeadComponent>();

                        HeroContainer heroContainer = HeroUtils.convertToHeroContainer(ItemHelper.getItemRewardRealID(er), 0, 0, null, er.ItemID);
                        iconComponent.setHero(heroContainer);
                        // For hero fragments, the head's level display is hidden.
                        if (heroContainer.type == ContainerType.HERO_FRAGMENT)
                            iconComponent.levelInfo.gameObject.SetActive(false);
                        UISprite iconSp = iconItem.GetComponent<UISprite>();
                        // The list item's own sprite is cleared so that only the nested head icon
                        // shows.
                        iconSp.spriteName = "";
                        UIRefrence iconItemRefer = iconItem.GetComponent<UIRefrence>();
                        UILabel valueLabel = iconItemRefer.objs[0].GetComponent<UILabel>();
                        valueLabel.text = "x" + er.Number;
                        // Setting transform.parent keeps the world transform, so local position
                        // and scale are reset afterwards to seat the icon exactly in the slot.
                        iconPrefab.transform.parent = iconItemRefer.objs[1].transform;
                        iconPrefab.transform.localPosition = Vector3.zero;
                        iconPrefab.transform.localScale = Vector3.one;
                        objs.Add(iconItem);
                    }
                }
                count++;

                iconArray.Clear();
                List<ItemReward> equipArray = ItemHelper.getItemRewards(ItemRewards);

                if (equipArray.Count > 0)
                {
                    foreach (ItemReward er in equipArray)
                    {
                        GameObject iconItem = Instantiate(menu.listItem[0]) as GameObject;
                        GameObject iconPrefab = Instantiate(equipMergeItems[0]) as GameObject;
                        EquipItemComponent iconComponent = iconPrefab.GetComponent<EquipItemComponent>();
                        // Each item icon is built for a quantity of 1 with its own label blanked;
                        // the real count is shown on the list item's label instead.
                        Item item = ItemHelper.createItem(ItemHelper.getItemRewardRealID(er), 1);
                        iconComponent.setEquipItem(item, 1);
                        iconComponent.setLabel(string.Empty, Color.white);
                        UISprite iconSp = iconItem.GetComponent<UISprite>();
                        iconSp.spriteName = string.Empty;
                        UIRefrence iconItemRefer = iconItem.GetComponent<UIRefrence>();
                        UILabel valueLabel = iconItemRefer.objs[0].GetComponent<UILabel>();
                        valueLabel.text = "x" + er.Number;
                        iconPrefab.transform.parent = iconItemRefer.objs[1].transform;
                        iconPrefab.transform.localPosition = Vector3.zero;
                        iconPrefab.transform.localScale = Vector3.one;
                        objs.Add(iconItem);
                    }
                }

                count++;

            }
            // When there are no rewards at all, updateList is not called and the box keeps only
            // its title.
            if (objs.Count > 0)
            {
                menu.updateList(objs, 0, count);
            }
        }
    }
}
