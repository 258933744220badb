/*
 * Builds the arena free panel and shows the player's rank, remaining free challenges and the
 * reward for the current rank. open stores the button callbacks passed in and asks UIManager to
 * build three prefabs: the menu and two item templates. Each prefab has its own callback, and each
 * callback sets a loaded flag. Update waits for all three flags before it fills the reward slots,
 * because the reward icons are cloned from the templates. hide and reopen move the menu off screen
 * and back.
 */
using System.Collections.Generic;
using UnityEngine;
using DrasaNia.Framework;
using CYMEZO.Game;
using ui;
using COTK.Utils;
using view.ui;
using model.hero;

/**
 * 地方-竞技场免费
 * 
 */
public class PopArenaFreePanel : PopManager
{
	// 窗口所用的预置文件名。
	protected const string UI_PREFAB = "PopArenaFreeMenu";
	protected const string HEROITEM_PREFAB = "heroSmallHeadPrefab";
	protected const string EQUIPITEM_PREFAB = "equipItemMergePrefab";
	
	protected PopArenaFreeMenu menu;
	protected GameObject window;
	
	private bool needRefresh = false;
	
	private bool MenuLoaded = false;
	private bool HeadLoaded = false;
	private bool ItemLoaded = false;
	
	protected GameObject[] heroItems;
	protected GameObject[] equipItems;
	protected HeroHeadPrefab heroList;
	protected EquipItemPrefab equipMergeList;
	
	private OnEvent buttonStartClick;
	private OnEvent buttonRankClick;
	private OnEvent buttonRuleClick;
	private OnEvent buttonRecordClick;
	private OnEvent buttonShopClick;

	/// <summary>
	/// Closes the menu if it was built, then destroys this panel's GameObject.
	/// </summary>
	public override void destory (object arg)
	{
		if(menu != null) {
			menu.close();
		}
		// For not ugui object, use GameObject.Destory.
		Destroy(gameObject);
	}
	
	/// <summary>
	/// arg must be a List&lt;object&gt; with at least five entries, in this order: start, rank,
	/// rule, record, shop. A null entry leaves that button without a callback.
	/// </summary>
	public override void open (object arg)
	{
		if(arg != null)
		{
			List<object> list = (List<object>)arg;
			if(list[0] != null)
			{
				buttonStartClick = (OnEvent)list[0];
			}
			if(list[1] != null)
			{
				buttonRankClick = (OnEvent)list[1];
			}
			if(list[2] != null)
			{
				buttonRuleClick = (OnEvent)list[2];
			}
			if(list[3] != null)
			{
				buttonRecordClick = (OnEvent)list[3];
			}
			if(list[4] != null)
			{
				buttonShopClick = (OnEvent)list[4];
			}
		}		
		// uiNames and overFuns match by index, so each prefab's callback is at the same position
		// as its name.
		string[] uiNames = new string[]{UI_PREFAB, HEROITEM_PREFAB, EQUIPITEM_PREFAB};
		OnInstantiateOver[] overFuns = new OnInstantiateOver[]{onInstantiated, onHeroItemInstantiated, onEquipItemInstantiated};
		UIManager.getInstance().openUI(uiNames, onOpenCompleted, overFuns, anchor, true);
	}
	
	private void Update ()
	{
		// Rewards need the menu and both template arrays. needRefresh is set only when the menu
		// loads and is cleared here, so this runs once per load.
		if(needRefresh && MenuLoaded && HeadLoaded && ItemLoaded)
		{
			initReward();
			needRefresh = false;
		}
	}
	
	public override void reopen (object arg)
	{
		if(menu != null) {
			menu.transform.localPosition = Vector3.zero;
		}
	}
	
	/// <summary>
	/// Hides the menu by moving it 3000 units up, so it keeps its state until reopen moves it back
	/// to the origin.
	/// </summary>
	public override void hide(object arg)
	{
		if(menu != null) {
			menu.transform.localPosition = new Vector3(0, 3000, 0);
		}
	}
	
	
	private void onOpenCompleted(GameObject go) 
	{

	}
	
	private void onInstantiated(GameObject window) {
		this.window = window;
        if(this.window != null)
        {
        	menu = this.window.GetComponent<PopArenaFreeMenu>();
        	menu.transform.localPosition = Vector3.zero;
			menu.registerStartClick(onStartClick);
			menu.registRankClick(onRankClick);
			menu.registRecordClick(onRecordClick);
			menu.registRuleClick(onRuleClick);
			menu.registShopClick(onShopClick);
			
			MenuLoaded = true;
       		// Marks the reward slots for filling; Update fills them only after both templates have
       		// loaded.
       		needRefresh = true;
			initData();
        }
	}
	
	private void initData()
	{
		if(menu != null)
		{
			// A rank of zero or less shows an empty rank label.
			if(LocalCache.Gamer.ArenaRank > 0)
			{
				menu.setRank(LocalCache.Gamer.ArenaRank + string.Empty);//竞技场排名
			}
			else
			{
				menu.setRank(string.Empty);//竞技场排名
			}
			// Remaining free challenges are the VIP allowance minus today's count. For example,
			// with 5 allowed and 7 used the result is -2, which is shown as 0 in red.
			int dailyTimes = Calculation.Instance().GetArenaFreeChallengeTimes(LocalCache.Gamer.VIPLevel) - LocalCache.Gamer.ArenaDailyChallengeTime;
			if(dailyTimes > 0)
			{
				menu.setDailyTimes(dailyTimes + string.Empty, Color.white);//剩余挑战次数
			}
			else
			{
				dailyTimes = 0;
				menu.setDailyTimes(dailyTimes + string.Empty, Color.red);//剩余挑战次数
			}
			menu.setDailyTimesMax(Calculation.Instance().GetArenaFreeChallengeTimes(LocalCache.Gamer.VIPLevel) + string.Empty);//挑战次数上限
			menu.setRewardTime("21:00");
		}
	}
	
	private void initReward()
	{
		if(menu != null)
		{
			// Copies the source list so that filtering and sorting do not change the cached list.
			List<RewardSource> rewards = new List<RewardSource>(SourceCache<RewardSource>.GetSourceList());
			rewards = rewards.FindAll(r=>r.Type == RewardType.ArenaRank);
			rewards.Sort(new SortComparator<RewardSource,int>((ac)=>{return ac.CompareValue;}, false));
			RewardSource right = null;
			// Chooses the first arena-rank reward, in sorted order, whose CompareValue is at least
			// the player's rank. For example, visiting 10, 50, 100 with rank 15 chooses 50.
			foreach (RewardSource source in rewards)
			{
				if(LocalCache.Gamer.ArenaRank <= source.CompareValue)
				{
					right = source;
					break;
				}
			}
			// Clears every slot first. Only the first child of each icon position is destroyed,
			// and Unity removes it at the end of the frame.
			for(int i=0; i<menu.ImgRewardIcon.Length; i++){
				menu.ImgRewardIcon[i].GetComponent<UISprite>().spriteName = string.Empty;
				menu.LabelReward[i].GetComponent<UILabel>().text = string.Empty;
				if(menu.IconPos[i].childCount > 0)
				{
					Transform child = menu.IconPos[i].GetChild(0);
					Destroy(child.gameObject);
				}
			}
			if(right != null)
			{
				// num is the slot index shared by value, hero and equipment rewards, which fill
				// the slots in that order. LabelReward and IconPos are indexed as if they were as
				// long as ImgRewardIcon.
				int num = 0;
				List<ItemReward> itemList = right.RewardItemRewardList;
				List<GameValue> valueList = right.RewardValueList;
				
				if(valueList.Count > 0)
				{
					foreach(GameValue valueItem in valueList)
					{
						menu.ImgRewardIcon[num].GetComponent<UISprite>().spriteName = MenuData.ResName[(int)valueItem.Type];
						//在特权或者精力之类包子时，显示该值的方法
						menu.LabelReward[num].GetComponent<UILabel>().text = string.Empty + valueItem.Value;
						num++;
						// When the slots run out, the remaining rewards are left out.
						if(num>=menu.ImgRewardIcon.Length)
							return;
					}
				}
				
				if(itemList.Count > 0)
				{
					List<ItemReward> heroReward = ItemHelper.getHeroRewards(itemList);
					foreach(ItemReward item in heroReward)
					{
						// Hero rewards are cloned from the first template of the hero-head prefab
						// and always show a count of 1.
						GameObject head = Instantiate(heroItems[0]) as GameObject;
						HeroHeadComponent heroheadcomponent = head.GetComponent<HeroHeadComponent>();
						HeroContainer hero = utils.HeroUtils.convertToHeroContainer(ItemHelper.getItemRewardRealID(item), 0, 0, null, item.ItemID);
	            		heroheadcomponent.setHero(hero);
	            		heroheadcomponent.setLabel(string.Empty, Color.white);
						head.transform.parent = menu.IconPos[num];
		           		head.transform.localPosition = Vector3.zero;
		           		head.transform.localScale = new Vector3(1,1,1);
		           		
						menu.LabelReward[num].GetComponent<UILabel>().text = string.Empty + 1;
						num++;
						if(num>=menu.ImgRewardIcon.Length)
							return;
					}
					
					List<ItemReward> equipReward = ItemHelper.getItemRewards(itemList);
					foreach(ItemReward item in equipReward)
					{
						// Equipment rewards use the second template of the equipment prefab and
						// show the reward's Number.
						GameObject equip = Instantiate(equipItems[1]) as GameObject;
						EquipItemComponent equipcomponent = equip.GetComponent<EquipItemComponent>();
						Item equipI = ItemHelper.createItem(ItemHelper.getItemRewardRealID(item), 1);
						
		            	equipcomponent.setEquipItem(equipI, 1);
		            	equipcomponent.setLabel(string.Empty, Color.white);
						equip.transform.parent = menu.IconPos[num];
		           		equip.transform.localPosition = Vector3.zero;
		           		equip.transform.localScale = new Vector3(1,1,1);
		           		
						menu.LabelReward[num].GetComponent<UILabel>().text = string.Empty + item.Number;
						num++;
						if(num>=menu.ImgRewardIcon.Length)
							return;
					}
				}
			}
		}
	}
	
	private void onHeroItemInstantiated(GameObject heroItem)
    {
       	if(heroItem != null)
        {
         	heroList = heroItem.GetComponent<HeroHeadPrefab>();
         	// The template array comes from the prefab's atlasPrefab field; initReward reads it
         	// once HeadLoaded is true.
         	heroItems = heroList.atlasPrefab;
         	HeadLoaded = true;
        }
    }

    private void onEquipItemInstantiated(GameObject equipItem)
    {
        if(equipItem != null)
        {
        	equipMergeList = equipItem.GetComponent<EquipItemPrefab>();
         	equipItems = equipMergeList.atlasPrefab;
         	ItemLoaded = true;
        }
    }

	/// <summary>
	/// Forwards the menu click to the callback from open, if one was given.
	/// </summary>
	private void onStartClick(object arg)
	{
		if(buttonStartClick != null)
		{
			buttonStartClick(arg);
		}
	}
	
	private void onRankClick(object arg)
	{
		if(buttonRankClick != null)
		{
			buttonRankClick(arg);
		}
	}

	private void onRuleClick(object arg)
	{
		if(buttonRuleClick != null)
		{
			buttonRuleClick(arg);
		}
	}
	
	private void onRecordClick(object arg)
	{
		if(buttonRecordClick != null)
		{
			buttonRecordClick(arg);
		}
	}
	
	private void onShopClick(object arg)
	{
		if(buttonShopClick != null)
		{
			buttonShopClick(arg);
		}
	}
}
