/*
 * Shows a reward popup that plays a chain of opening effects and then reveals the won item. open
 * reads the item, callbacks, level and counts from an argument list and asks UIManager to
 * instantiate three prefabs. The menu callback starts the first effect, while the hero and
 * equipment callbacks only keep their template arrays for the icon. Each reward click advances
 * step through menu.EfxStep, and the last effect's destroy callback builds the icon. A click after
 * the last step closes the popup and calls onBack; the again button closes and calls its own
 * callback.
 */
using UnityEngine;
using ui;
using model.hero;
using System.Collections.Generic;
using utils;
using CYMEZO.Game;

public class PopShopRewardManager : PopManager {
	protected const string UI_PREFAB = "PopShopRewardMenu";
	protected const string HEROITEM_PREFAB = "heroHeadPrefab";
	protected const string EQUIPMERGEITEM_PREFAB = "equipItemPrefab";
	
	protected PopArenaRewardMenu menu;
	protected GameObject window = null;
	private bool MenuLoaded = false;
	private bool ItemLoaded = false;
	private bool HeadLoaded = false;
	private bool needRefresh = false;
	
	protected HeroHeadPrefab heroList = null;
	protected GameObject[] heroItems = null;
	
	protected GameObject[] equipMergeItems = null;
	protected EquipItemPrefab equipMergeList = null;
	private int ItemIndex = 0;
	
	protected GameObject efx = null;
	
	private OnEvent onBack = null;
	
	private bool isOpen = false;	
	
	private int level = 0;
	private OnEvent buttonAgainClick = null;
	private int times = 0;
	private int totalTimes = 0;
	private Item item = null;
	
	private string[] BaoXiangOpenEfx = {"FX/china1-b","FX/china1-b","FX/china1-b","FX/china1-b","FX/china2-b","FX/china3-b","FX/china3-b"};
	/// <summary>
	/// Index into menu.EfxStep; it is 0 on open and goes up by one with each reward click until it
	/// reaches the last entry.
	/// </summary>
	private int step = 0;
	public PopShopRewardManager()
	{
	}
	
	//自己销毁自己
	public override void destory (object arg)
	{
		if (efx != null) {
			GameObject.Destroy(efx);
		}
		if (heroList) {
			heroList.close();
		}
		
		if (equipMergeList) {
			equipMergeList.close();
		}
		
		if(menu != null)
		{
			menu.close();
		}
		
		GameObject.Destroy(gameObject);
	}
	
	//自己打开自己
	public override void open (object arg)
	{
		if (arg != null) {
			// The list is read by position: 0 item, 1 back callback, 2 level, 3 again callback, 4
			// remaining times, 5 total times. It must hold at least six entries, and null entries
			// leave the defaults.
			List<object> l = (List<object>)arg;
			if(l[0] != null)
			{
				item = (Item)l[0];
			}
			if(l[1] != null)
			{
				onBack = (OnEvent)l[1];
			}
			if(l[2] != null)
			{
				level = (int)l[2];
			}
			if(l[3] != null)
			{
				buttonAgainClick =(OnEvent)l[3];
			}
			if(l[4] != null)
			{
				times = (int)l[4];
			}
			if(l[5] != null)
			{
				totalTimes = (int)l[5];
			}
		}
		string[] uis = { UI_PREFAB, HEROITEM_PREFAB, EQUIPMERGEITEM_PREFAB };
		ui.OnInstantiateOver[] eventList = { new ui.OnInstantiateOver (onInstantiated), new ui.OnInstantiateOver (onHeroItemInstantiated), new ui.OnInstantiateOver (onEquipItemInstantiated) };
		// The three handlers line up with the three prefab names by index.
		ui.UIManager.getInstance ().openUI (uis, onOpenCompleted, eventList, anchor,true);
	}
	
	private void onOpenCompleted(GameObject go)
	{
	}
	
	private void onInstantiated(GameObject window)
	{
		this.window = window;
		if(this.window != null)
		{
			menu = this.window.GetComponent<PopArenaRewardMenu>();
			menu.registRewardClick(onRewardClick);
			menu.registAgainClick(onAgainClick);
			menu.setIcon(null);
			MenuLoaded = true;
			needRefresh = true;
			initData();
		}
	}
	
	private void onHeroItemInstantiated(GameObject heroItem)
	{
		if(heroItem != null)
		{
			heroList = heroItem.GetComponent<HeroHeadPrefab>();
			heroItems = heroList.atlasPrefab;
			HeadLoaded = true;
		}
	}
	
	private void onEquipItemInstantiated(GameObject equipItem)
	{
		if(equipItem != null)
		{
			equipMergeList = equipItem.GetComponent<EquipItemPrefab>();
			equipMergeItems = equipMergeList.atlasPrefab;
			ItemLoaded = true;
		}
	}
	
	private void initData()
	{
		if(menu != null)
		{
			menu.setTimes(times+"");
			menu.btnAgain.SetActive(false);
			doEfx();
		}
	}
	
	private void doEfx()
	{
		if(efx != null)
		{
			GameObject.Destroy(efx);
		}
		// The effect variant is level minus 2 capped at 3, appended to the step's resource path;
		// for example level 4 gives 2 and level 7 gives 3.
		int index = Mathf.Min(level - 2,3);
		efx = GameObject.Instantiate(Resources.Load(menu.EfxStep[step]+index)) as GameObject;
		efx.transform.position = menu.pos.transform.position;
		efx.transform.parent = menu.pos.transform;
		efx.transform.localPosition = Vector3.zero;
		efx.transform.localScale = new Vector3(1f,1f,1f);
		
		// Only the final step turns off the click collider and waits for the effect's destroy
		// callback to build the icon; earlier steps keep the collider on so a click advances.
		if (step == menu.EfxStep.Length -1) {
			menu.pos.collider.enabled = false;
			efx.GetComponent<DelayedDestroyController>().SetOnDestory(initIcon);
		} else {
			menu.pos.collider.enabled = true;
		}
	}
	
	private void initIcon()
	{
		if(menu != null)
		{
			if(efx != null)
			{
				GameObject.Destroy(efx);
			}
			// The again button appears only while times is above zero.
			if(times > 0)
			{
				menu.btnAgain.SetActive(true);
			}
			menu.pos.collider.enabled = true;
			GameObject gicon = null;
			if (item != null) {
				ItemSource itemSource = ItemHelper.getItemSource (item.ItemID);
				// Heroes use the first hero head template and show the item count on the level
				// label only for fragments; other items use the first equipment template with the
				// count as label.
				if (ItemHelper.IsHeroType (item)) {
					gicon = GameObject.Instantiate (heroItems [0]) as GameObject;
					HeroHeadComponent comp = gicon.GetComponent <HeroHeadComponent> ();
					HeroContainer heroContainer = HeroUtils.convertToHeroContainer (itemSource.HeroID, 0, 0, null, itemSource.ItemID);
					comp.setHero (heroContainer);
					if (heroContainer.type == ContainerType.HERO_FRAGMENT) {
						comp.levelInfo.GetComponent<UILabel> ().text = string.Empty + item.Number;
					}
					comp.setLongPressListener (null);
					comp.setClickListener (null);
				} else {
					gicon = GameObject.Instantiate (equipMergeItems [0]) as GameObject;
					EquipItemComponent comp = gicon.GetComponent <EquipItemComponent> ();
					Item _item = ItemHelper.createItem (itemSource.ItemID, 1);

					comp.setEquipItem (_item, 10);
					comp.setLabel (item.Number + string.Empty, Color.white);
					comp.setClickListener (null);
				}
			}
			// With no item to show, the flow goes straight to onRewardClick, which at this last
			// step closes the popup.
			if(gicon == null)
			{
				onRewardClick(null);
				return;
			}
			menu.setIcon (gicon);
		}
	}
	
	private void onRewardClick(object arg)
	{
		if (step < menu.EfxStep.Length -1) {
			step++;
			doEfx();
		} else {
			close(null);
			if(onBack != null)
			{
				onBack(null);
			}
		}
	}
	
	private void onAgainClick(object arg)
	{
		close(null);
		if(buttonAgainClick != null)
		{
			buttonAgainClick(null);
		}
	}
}
