/*
 * Shows a single reward (a resource, a hero or an equipment item) in an icon message box. It loads
 * three prefabs in one request: the box itself plus a hero-head icon pool and an equipment icon
 * pool. Each instantiation callback sets its own loaded flag, and Update waits until all three are
 * set and a refresh is pending before it runs refreshData once. refreshData prefers a resource
 * reward; otherwise it shows the first hero reward and then the first equipment reward. The
 * confirm button hands the reward back to the caller's callback only after all three prefabs have
 * loaded.
 */
using UnityEngine;
using System.Collections.Generic;
using utils;
using model;
using ui;
using view.ui;
using CYMEZO.Game;
using DrasaNia.Framework;
using model.hero;

public class PopIconMessagePanel : PopManager
{
	protected const string UI_PREFAB = "UIIconMessageBox";
	protected const string HEROITEM_PREFAB = "heroHeadPrefab";
	protected const string EQUIPITEM_PREFAB = "equipItemPrefab";
	
    protected PopIconMessageMenu menu;
    protected GameObject window;
    protected GameObject[] heroItems;
    protected GameObject playerHead;
    protected GameObject[] equipItems;
    protected HeroHeadPrefab heroList;
    protected EquipItemPrefab equipMergeList;

    /// <summary>
    /// needRefresh is raised in onInstantiated and cleared by Update after the one refresh; the
    /// three loaded flags gate that refresh.
    /// </summary>
    protected bool needRefresh;
    protected bool MenuLoaded;
    protected bool HeadLoaded;
    protected bool ItemLoaded;

    protected OnEvent buttonClose;
	
    private RewardSource reward;
    private int times;

    private List<ItemReward> ItemRewards = new List<ItemReward>();
    private List<GameValue> ResRewards = new List<GameValue>();
	
	public PopIconMessagePanel()
	{}
	
	/// <summary>
	/// refreshData dereferences menu, heroList and equipMergeList, so it runs only after all three
	/// callbacks have set their flags.
	/// </summary>
	void Update()
	{
        if (needRefresh && MenuLoaded && HeadLoaded && ItemLoaded)
        {
            refreshData();
            needRefresh = false;
        }
	}
    public override void destory(System.Object arg)
    {
        if (menu != null)
        {
            menu.close();
        }
        // Frees the pooled icons that refreshData took with getCacheObj before closing each pool.
        if (heroList != null)
        {
            heroList.freeAll();
            heroList.close();
        }
        if(equipMergeList != null)
        {
            equipMergeList.freeAll();
            equipMergeList.close();
        }
        GameObject.Destroy(gameObject);
    }
    public override void open(System.Object arg)
    {
        if(arg != null)
        {
            // Arguments are the reward, the close callback and the times count. A null entry keeps
            // the current value, and a list shorter than three throws.
            List<System.Object> args = (List<System.Object>)arg;
            if(args[0] != null)
                reward = (RewardSource)args[0];
            if(args[1] != null)
                buttonClose = (OnEvent)args[1];
            if(args[2] != null)
                times = (int)args[2];
        }
        // Prefab names and callbacks pair up by position: the box goes to onInstantiated, the hero
        // heads to onHeroItemInstantiated and the equipment icons to onEquipItemInstantiated.
        UIManager.getInstance().openUI(new string[]{UI_PREFAB, HEROITEM_PREFAB, EQUIPITEM_PREFAB}, onOpenCompleted, 
            new OnInstantiateOver[]{onInstantiated, onHeroItemInstantiated, onEquipItemInstantiated}, anchor, true);
    }

    private void onOpenCompleted(GameObject go)
    {
    }
    private void onCloseClick(System.Object arg)
    {
        // Ignored until all three prefabs have loaded. The stored reward is passed back, not the
        // click argument.
        if (MenuLoaded && HeadLoaded && ItemLoaded && buttonClose != null)
        {
            buttonClose(reward);
        }
    }
    private void onInstantiated(GameObject window)
    {
        this.window = window;
        if (this.window != null)
        {
            menu = this.window.GetComponent<PopIconMessageMenu>();
            menu.registerConfirmClick(onCloseClick);
            // The close button calls close directly and never calls buttonClose, unlike the
            // confirm button.
            menu.registerCloseClick(close);
            MenuLoaded = true;
            needRefresh = true;

            // reward must already be set by open, or this throws. Its RelatedValue is the VIP
            // level shown here and compared below.
            menu.setVip(reward.RelatedValue);
            menu.setIconName(string.Empty);
            menu.setIconDesc(string.Empty);
            // The VIP button shows only when the player's VIP level is below the reward's: level 2
            // against 3 shows it, 3 against 3 hides it.
            if (LocalCache.Gamer.VIPLevel < reward.RelatedValue)
            {
                NGUItools.ShowGameObject(menu.btnVip, true, 0f);
            }
            else
            {
                NGUItools.ShowGameObject(menu.btnVip, false, 0f);
            }
        }
    }
    private void onHeroItemInstantiated(GameObject heroItem)
    {
        if (heroItem != null)
        {
            heroList = heroItem.GetComponent<HeroHeadPrefab>();
            heroItems = heroList.atlasPrefab;
            HeadLoaded = true;
        }
    }
    private void onEquipItemInstantiated(GameObject equipItem)
    {
        if (equipItem != null)
        {
            equipMergeList = equipItem.GetComponent<EquipItemPrefab>();
            equipItems = equipMergeList.atlasPrefab;
            ItemLoaded = true;
        }
    }
    protected void refreshData()
    {
        if (menu != null)
        {
            // times % 100 keeps the last two digits, so 105 becomes 5; that number replaces the
            // "|" placeholder in the hint text.
            menu.LabelTimes.text = TxtConstants.TXT_SIGNINTIMESHINT.Replace("|", times % 100 + string.Empty);

            // Freeing both pools returns icons from any earlier refresh before new ones are taken
            // with getCacheObj.
            heroList.freeAll();
            equipMergeList.freeAll();
            // Gives both pool panels the menu panel's depth so the pooled icons draw at the menu's
            // layer.
            heroList.transform.GetComponent<UIPanel>().depth = menu.GetComponent<UIPanel>().depth;
            equipMergeList.transform.GetComponent<UIPanel>().depth = menu.GetComponent<UIPanel>().depth;

            int index = 0;
            ResRewards = reward.RewardValueList;
            ItemRewards = reward.RewardItemRewardList;
            // Resource rewards take priority: when any exist, item rewards are not shown at all.
            if (ResRewards.Count > 0)
            {
                List<GameObject> iconItems = new List<GameObject>();
                foreach (GameValue res in ResRewards)
                {
                    // Only the first resource is used, because the loop breaks after one pass.
                    GameObject IconItem = UnityEngine.Object.Instantiate(menu.IconItem) as GameObject;
                    UISprite icon = IconItem.GetComponent<UISprite>();
                    // The resource type's integer value indexes MenuData.ResName to pick the
                    // sprite name.
                    icon.spriteName = MenuData.ResName[(int)res.Type];
                    UIRefrence refEquipIcon = IconItem.GetComponent<UIRefrence>();
                    UILabel label = refEquipIcon.objs[0].GetComponent<UILabel>();
                    label.text = string.Empty + res.Value;
                    menu.setIcon(IconItem);
                    menu.setIconName(LanguageCache.Get(res.Type.ToString()) + "x" + res.Value);
                    menu.setIconDesc(string.Empty + res.Value);
                    break;
                }
            }
            else if (ItemRewards.Count > 0)
            {
                List<ItemReward> heroRewards = ItemHelper.getHeroRewards(ItemRewards);
                foreach (ItemReward item in heroRewards)
                {
                    ItemSource itemsrc = SourceCache<ItemSource>.GetSource(item.ItemID);
                    GameObject item_item = heroList.getCacheObj((int)HeroHeadPrefab.Idx.Icon);
                    HeroHeadComponent heroIcon = item_item.GetComponent<HeroHeadComponent>();
                    HeroContainer hero = HeroUtils.convertToHeroContainer(ItemHelper.getItemRewardRealID(item), (int)HeroAttr.Common, 0, null, item.ItemID);
                    heroIcon.setHero(hero);
                    heroIcon.setLabel(string.Empty, Color.white);
                    menu.setIcon(item_item);
                    menu.setIconName(hero.Hero.Data.Name + "x" + item.Number);
                    // Hero fragments take their description from the item source; whole heroes
                    // take it from the hero data.
                    if (itemsrc.Type == ItemType.HeroFragment)
                    {
                        menu.setIconDesc(itemsrc.Description);
                    }
                    else 
                    {
                        menu.setIconDesc(hero.Hero.Data.Description);
                    }
                    break;//! some times the equip and hero will both exist, but we should show in panel one by one. 
                }

                // This loop runs even after a hero was shown, so when both kinds exist the
                // equipment's icon, name and description are set last.
                List<ItemReward> equipRewards = ItemHelper.getItemRewards(ItemRewards);
                foreach (ItemReward item in equipRewards)
                {
                    GameObject item_item = equipMergeList.getCacheObj((int)EquipItemPrefab.Idx.EquipIcon);
                    EquipItemComponent equipIcon = item_item.GetComponent<EquipItemComponent>();
                    // The item is created with count 1 for display only; the actual amount appears
                    // through item.Number in the name.
                    Item it = ItemHelper.createItem(ItemHelper.getItemRewardRealID(item), 1);
                    equipIcon.setEquipItem(it, (int)EquipItemPrefab.MergeType.Icon);
                    equipIcon.setLabel(string.Empty, Color.white);
                    equipIcon.setNameLabel(string.Empty, Color.white);
                    menu.setIcon(item_item);
                    menu.setIconName(it.Data.Name + "x" + item.Number);
                    menu.setIconDesc(it.Data.Description);
                    break;//! some times the equip and hero will both exist, but we should show in panel one by one. 
                }
            }
        }
    }
}
