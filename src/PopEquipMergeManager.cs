/*
 * Shows an equipment item's details and its forge recipe. The player can drill into reagents,
 * forge the item at the end of the path, and step back. open takes five positional arguments;
 * onInstantiated then registers the menu clicks and sets three load flags that gate Update.
 * historyList holds the drill-down path, and initMerge draws the recipe of its last entry. A forge
 * request is answered through the Observer-marked ItemUpdate, which redraws and starts a chain of
 * effects linked by destroy callbacks that ends by stepping back one level. Bind in open and
 * Unbind in destory bracket those handlers, which also return early while isOpened is false.
 */
using COTK;
using COTK.Controllers;
using model;
using model.hero;
using System;
using System.Collections.Generic;
using System.Linq;
using ui;
using UnityEngine;
using CYMEZO.Game;
using CYMEZO.UIData;
using DrasaNia.Framework;
using utils;

public class PopEquipMergeManager : PopManager
{
	protected const string UI_PREFAB = "PopEquipMergePanel";

	protected GameObject window;

	protected GameObject[] equipItems;

	protected EquipItemPrefab equipList;

	protected GameObject[] equipMergeItems;

	protected EquipItemPrefab equipMergeList;

	protected PopEquipMergeMenu menu;

	protected OnEvent buttonEquipConfirmClick;

	protected OnEvent buttonEquipGetClick;

	/// <summary>
	/// The path of items the player has drilled into; the last entry is the item whose recipe is
	/// shown. initData or onMergeClick seeds it with the base item, each reagent click appends to
	/// it, and refreshHitory truncates it after a chosen entry.
	/// </summary>
	protected List<Item> historyList = new List<Item>();

	private Item equipItem;

	private HeroContainer heroContainer;

	/// <summary>
	/// Update does nothing until all three flags are true; onInstantiated sets them together after
	/// the menu and both item pools are in place.
	/// </summary>
	private bool MenuLoaded;

	private bool ItemLoaded;

	private bool ItemMergeLoaded;

	private List<GameObject> MergeItemTable = new List<GameObject>();

	private List<GameObject> ItemTable = new List<GameObject>();

	private List<GameObject> MergeItemEfx = new List<GameObject>();

	/// <summary>
	/// Set by reopen; Update clears it and rebuilds the icons once.
	/// </summary>
	private bool needRefresh;

	/// <summary>
	/// Taken from list[3] in open. initData, initDetail and checkOpen branch on the values 0, 1, 2,
	/// 4 and 5.
	/// </summary>
	private int openType;

	/// <summary>
	/// ItemID of the item being forged. ItemUpdate starts the effect chain only when this is above
	/// 0, and it is reset to -1 after a failed material check or at the end of the chain.
	/// </summary>
	private int ForgeItem;

	/// <summary>
	/// -1 means no pending checkOpen. Otherwise it holds the frame on which opening completed.
	/// </summary>
	private int frameCount = -1;

	private TweenScale listEfx;

	private bool isOpened;

	public PopEquipMergeManager()
	{
	}

	/// <summary>
	/// A non-null arg must be a List&lt;object&gt; with at least five entries: the Item, the
	/// confirm OnEvent, a HeroContainer, an int openType and the get OnEvent. A shorter list throws
	/// on indexing, and a null entry leaves the previous value in place.
	/// </summary>
	public override void open(object arg)
	{
		if (arg != null)
		{
			List<object> list = (List<object>)arg;
			if (list[0] != null)
			{
				this.equipItem = (Item)list[0];
			}
			if (list[1] != null)
			{
				this.buttonEquipConfirmClick = (OnEvent)list[1];
			}
			if (list[2] != null)
			{
				this.heroContainer = (HeroContainer)list[2];
			}
			if (list[3] != null)
			{
				this.openType = (int)list[3];
			}
			if (list[4] != null)
			{
				this.buttonEquipGetClick = (OnEvent)list[4];
			}
		}
		ui.UIManager.getInstance().openUI(new string[]
		{
			"PopEquipMergePanel"
		}, new OnOpenComplete(this.onOpenCompleted), new ui.OnInstantiateOver[]
		{
			new ui.OnInstantiateOver(this.onInstantiated)
		}, this.anchor, true);
		ClientNotifier.Instance().Bind<PopEquipMergeManager>(this);
		this.isOpened = true;
	}

	public override void destory(object arg)
	{
		this.freeItemCache();
		this.isOpened = false;
		// Unity's overloaded null check skips effect objects that were already destroyed, since
		// the list keeps entries after they are destroyed.
		foreach (GameObject current in this.MergeItemEfx)
		{
			if (current != null)
			{
				UnityEngine.Object.Destroy(current);
			}
		}
		ClientNotifier.Instance().Unbind<PopEquipMergeManager>(this);
		if (this.listEfx != null)
		{
			UnityEngine.Object.Destroy(this.listEfx);
		}
		if (this.menu != null)
		{
			this.menu.close();
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// The window is moved to local y 3000 rather than being destroyed, so the menu and its
	/// registered callbacks survive for reopen. ClientNotifier stays bound, but clearing isOpened
	/// makes the Observer handlers return early.
	/// </summary>
	public override void hide(object arg)
	{
		this.isOpened = false;
		foreach (GameObject current in this.MergeItemEfx)
		{
			if (current != null)
			{
				UnityEngine.Object.Destroy(current);
			}
		}
		if (this.window != null)
		{
			this.window.transform.localPosition = new Vector3(0f, 3000f, -3000f);
		}
	}

	/// <summary>
	/// Puts the window back at y 0, keeping the same z of -3000 that hide uses. initDetail
	/// refreshes the counts immediately, while needRefresh lets Update rebuild the icons once the
	/// load flags are true.
	/// </summary>
	public override void reopen(object arg)
	{
		this.isOpened = true;
		if (this.window != null)
		{
			this.window.transform.localPosition = new Vector3(0f, 0f, -3000f);
			this.needRefresh = true;
			this.initDetail();
		}
	}

	private void Update()
	{
		if (this.MenuLoaded && this.ItemLoaded && this.ItemMergeLoaded)
		{
			if (this.needRefresh)
			{
				this.needRefresh = false;
				this.initIcon();
			}
			// The strict comparison delays checkOpen by at least one frame. For example, if
			// opening completed on frame 120, checkOpen runs on frame 121 or later, and only after
			// all three flags are set.
			if (this.frameCount != -1 && this.frameCount < Time.frameCount)
			{
				this.checkOpen();
				this.frameCount = -1;
			}
		}
	}

	private void onOpenCompleted(GameObject go)
	{
		this.initIcon();
		this.addEfx();
		this.frameCount = Time.frameCount;
	}

	private void checkOpen()
	{
		// Only openType 5 triggers the menu's merge-form handler automatically after opening.
		if (this.openType == 5)
		{
			this.menu.onMergeFormClick();
		}
	}

	protected void addEfx()
	{
	}

	/// <summary>
	/// Picks the initial button from openType: 0 shows the equip button and 2 shows the confirm
	/// button. Any other value shows the source-list button when the item has no forge reagents, or
	/// the merge-form button otherwise, and seeds historyList with a fresh single-count copy of the
	/// item.
	/// </summary>
	private void initData()
	{
		if (this.menu != null)
		{
			if (this.openType == 0)
			{
				this.menu.showEquipButton();
			}
			else if (this.openType == 2)
			{
				this.menu.showConfirmButton();
			}
			else
			{
				// This needs the equipItem passed in open; if it is null, this line throws.
				if (this.equipItem.Data.ForgeReagentList.Count <= 0)
				{
					this.menu.showFromListButton();
				}
				else
				{
					this.menu.showMergeFormButton();
				}
				Item item = ItemHelper.createItem(this.equipItem.ItemID, 1);
				this.historyList.Add(item);
			}
			this.initDetail();
		}
	}

	/// <summary>
	/// Menu callbacks are registered before initData runs. The three load flags open Update's gate
	/// only after the pooled list references are fetched.
	/// </summary>
	private void onInstantiated(GameObject window)
	{
		this.window = window;
		if (this.window != null)
		{
			this.window.transform.localPosition = Vector3.zero;
			this.menu = this.window.GetComponent<PopEquipMergeMenu>();
			this.menu.registGetItemClick(new OnEvent(this.onGetItemClick));
			this.menu.registBackClick(new OnEvent(this.onBackClick));
			this.menu.registEquipClick(new OnEvent(this.onEquipClick));
			this.menu.registHistoryItemClick(new OnEvent(this.onHistoryClick));
			this.menu.registMergeItemClick(new OnEvent(this.onMergItemClick));
			this.menu.registMergeClick(new OnEvent(this.onMergeClick));
			this.menu.registCloseClick(new OnEvent(this.onCloseClick));
			this.menu.registMergeMoveOverClick(new OnEvent(this.onMergeMoveOver));
			this.menu.registMergeFormClick(new OnEvent(this.onMergeFormClick));
			this.initData();
			this.MenuLoaded = true;
			this.equipMergeList = this.menu.getEquipSmallItem().GetComponent<EquipItemPrefab>();
			this.ItemMergeLoaded = true;
			this.equipList = this.menu.getEquipItem().GetComponent<EquipItemPrefab>();
			this.ItemLoaded = true;
		}
	}

	private void freeItemCache()
	{
		this.equipMergeList.freeAll();
		this.equipList.freeAll();
	}

	/// <summary>
	/// Builds two icons of equipItem from the equipList pool. The first becomes the merge item. The
	/// second is the base of the history trail, scaled to half and clickable through
	/// onHistoryClick. freeAll runs before both getCacheObj calls, so each call starts from a freed
	/// pool.
	/// </summary>
	private void initIcon()
	{
		if (this.menu != null)
		{
			this.equipList.freeAll();
			GameObject cacheObj = this.equipList.getCacheObj(0);
			EquipItemComponent component = cacheObj.GetComponent<EquipItemComponent>();
			component.setEquipItem(this.equipItem, 10);
			component.setLabel(string.Empty, Color.white);
			component.setNameLabel(string.Empty, Color.white);
			this.menu.setMergeItem(cacheObj);
			cacheObj = this.equipList.getCacheObj(0);
			component = cacheObj.GetComponent<EquipItemComponent>();
			component.setEquipItem(this.equipItem, 10);
			component.setLabel(string.Empty, Color.white);
			component.setNameLabel(string.Empty, Color.white);
			component.setClickListener(new OnEvent(this.onHistoryClick));
			this.menu.setMergeBaseItem(cacheObj);
			cacheObj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			// NGUI draws panels by depth, so the list panel is given the menu panel's depth to
			// keep the icons on the menu's layer.
			this.equipList.transform.GetComponent<UIPanel>().depth = this.menu.transform.GetComponent<UIPanel>().depth;
			NGUItools.ShowGameObject(this.window, true, -3000f);
		}
	}

	/// <summary>
	/// Draws the recipe for item: cost, name and the item itself. It then shows either one grid
	/// cell per reagent with owned/needed counts or, when there are no reagents, a deduplicated
	/// source list. Finally it updates the history trail markers.
	/// </summary>
	private void initMerge(Item item)
	{
		if (this.menu != null)
		{
			this.equipMergeList.freeAll();
			this.menu.setMergeCost(item.Data.ForgeCost + string.Empty);
			this.menu.setMergeItemName(item.Data.Name);
			GameObject cacheObj = this.equipMergeList.getCacheObj(0);
			EquipItemComponent component = cacheObj.GetComponent<EquipItemComponent>();
			component.setEquipItem(item, 10);
			component.setLabel(string.Empty, Color.white);
			component.setNameLabel(string.Empty, Color.white);
			component.setClickListener(null);
			this.menu.setMergeCurrentItem(cacheObj);
			int count = item.Data.ForgeReagentList.Count;
			if (count > 0)
			{
				// The grid layouts are indexed from zero by reagent count, so a three-reagent
				// recipe uses layout 2. This matches subMergeGrid[count - 1] in the effect
				// methods.
				int num = count - 1;
				List<Reagent> forgeReagentList = item.Data.ForgeReagentList;
				List<GameObject> list = new List<GameObject>();
				List<int> list2 = new List<int>();
				foreach (Reagent current in forgeReagentList)
				{
					Item item2 = ItemHelper.createItem(current.ItemID, 1);
					cacheObj = this.equipMergeList.getCacheObj(0);
					component = cacheObj.GetComponent<EquipItemComponent>();
					component.setEquipItem(item2, 10);
					Item item3 = ItemHelper.getItem(LocalCache.Gamer, current.ItemID);
					int itemsNum = ItemHelper.getItemsNum(LocalCache.Gamer, current.ItemID);
					int reagentItemsNum = ItemHelper.getReagentItemsNum(LocalCache.Gamer, item.Data, current.ItemID);
					Color red = Color.white;
					// When getReagentItemsNum exceeds the owned count, the ID is recorded, and
					// later entries with the same ID show 0 owned. Example: 1 owned, a reagent
					// count of 2, and two entries each needing 1 gives 1/1 in white and then 0/1
					// in red.
					if (list2.Contains(current.ItemID))
					{
						itemsNum = 0;
					}
					if (reagentItemsNum > itemsNum)
					{
						list2.Add(current.ItemID);
					}
					if (current.Number > itemsNum)
					{
						red = Color.red;
					}
					component.setNameLabel(itemsNum + "/" + current.Number, red);
					component.setLabel(string.Empty, Color.white);
					component.setClickListener(new OnEvent(this.onMergItemClick));
					list.Add(cacheObj);
				}
				this.menu.updateMergeGrid(list, num);
				this.menu.showMergeGrid(num);
				this.menu.setMergeListBG(count);
				this.equipMergeList.transform.GetComponent<UIPanel>().depth = this.menu.transform.GetComponent<UIPanel>().depth;
			}
			else
			{
				// Keeps the first Redirection for each Type and ID pair, so each source appears
				// once before sorting.
				List<Redirection> list3 = item.Data.FromList.ToList<Redirection>();
				List<Redirection> list4 = new List<Redirection>();
				foreach (Redirection current2 in list3)
				{
					Redirection dir = current2;
					if (list4.Find((Redirection c) => c.Type == dir.Type && c.ID.Equals(dir.ID)) == null)
					{
						list4.Add(dir);
					}
				}
				list4.Sort(new Comparison<Redirection>(this.CompareRedirection));
				this.menu.updateMergeGetList(list4);
				this.menu.showMergeList();
				this.menu.setMergeListBG(0);
			}
			// Trail children mirror historyList from index 1, so child i-1 belongs to entry i, and
			// only the last child gets objs[2] active. With 3 entries, children 0 and 1 exist and
			// child 1 is marked. The base item's objs[0] is active only when there is no
			// drill-down.
			if (this.historyList.Count > 1)
			{
				for (int i = 1; i < this.historyList.Count; i++)
				{
					Transform child = this.menu.historylistRoot.transform.GetChild(i - 1);
					if (i == this.historyList.Count - 1)
					{
						child.GetComponent<UIRefrence>().objs[2].SetActive(true);
					}
					else
					{
						child.GetComponent<UIRefrence>().objs[2].SetActive(false);
					}
				}
				UIRefrence component2 = this.menu.equipItemBasePos.GetComponent<UIRefrence>();
				component2.objs[0].SetActive(false);
			}
			else
			{
				UIRefrence component3 = this.menu.equipItemBasePos.GetComponent<UIRefrence>();
				component3.objs[0].SetActive(true);
			}
		}
	}

	/// <summary>
	/// Compares IDs by integer value, so "10" sorts after "9". int.Parse throws FormatException on
	/// an ID that is not an integer.
	/// </summary>
	public int CompareRedirection(Redirection r1, Redirection r2)
	{
		int num = int.Parse(r1.ID);
		int num2 = int.Parse(r2.ID);
		if (num < num2)
		{
			return -1;
		}
		if (num > num2)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Swaps equipItem for the player's own instance when they own one, then fills in the name,
	/// description, level limit, owned count and attributes. The level row shows when the player is
	/// below the required level or when openType is 4 or 5, and it is red only when the level is
	/// short.
	/// </summary>
	private void initDetail()
	{
		Item item = ItemHelper.getItem(LocalCache.Gamer, this.equipItem.Data.ItemID);
		if (item != null)
		{
			this.equipItem = item;
		}
		this.menu.setEquipName(this.equipItem.Data.Name);
		this.menu.setEquipDesc(this.equipItem.Data.Description);
		if (LocalCache.Gamer.Level < this.equipItem.Data.RequireLevel || this.openType == 4 || this.openType == 5)
		{
			NGUItools.ShowGameObject(this.menu.labelEquipLimit.transform.parent.gameObject, true, 0f);
			if (LocalCache.Gamer.Level >= this.equipItem.Data.RequireLevel)
			{
				this.menu.setEquipLimit(this.equipItem.Data.RequireLevel + string.Empty, Color.white);
			}
			else
			{
				this.menu.setEquipLimit(this.equipItem.Data.RequireLevel + string.Empty, Color.red);
			}
			// Only a level shortfall reaches this branch for openType 0, so the equip button
			// chosen in initData is replaced by the confirm button.
			if (this.openType == 0)
			{
				this.menu.showConfirmButton();
			}
		}
		else
		{
			NGUItools.ShowGameObject(this.menu.labelEquipLimit.transform.parent.gameObject, false, 0f);
		}
		int itemsNum = ItemHelper.getItemsNum(LocalCache.Gamer, this.equipItem.ItemID);
		this.menu.setEquipNum(itemsNum + string.Empty);
		List<AttributeValue> attributeTable = this.equipItem.Data.AttributeTable;
		string text = string.Empty;
		// Each attribute becomes one line: the localized type name, then " +" for positive values
		// or " " otherwise, then the value, then "%" for percent types. For example, 15 on a
		// percent type gives "+15%", and -3 gives " -3".
		foreach (AttributeValue current in attributeTable)
		{
			text += LanguageCache.Get(current.Type.ToString());
			string text2 = string.Empty;
			string text3 = " ";
			float num = (float)current.Value;
			if (ItemHelper.isEquipPropPecentValue(current.Type))
			{
				text2 = "%";
			}
			if (current.Value > 0)
			{
				text3 = " +";
			}
			text = string.Concat(new object[]
			{
				text,
				text3,
				num,
				text2,
				"\n"
			});
		}
		this.menu.setEquipProp(text);
		// With openType 1 and at least one owned, the button becomes equip when the level is
		// sufficient, or otherwise source list or merge form depending on the reagent count.
		if (this.openType == 1 && itemsNum > 0)
		{
			if (LocalCache.Gamer.Level >= this.equipItem.Data.RequireLevel)
			{
				this.menu.showEquipButton();
			}
			else if (this.equipItem.Data.ForgeReagentList.Count <= 0)
			{
				this.menu.showFromListButton();
			}
			else
			{
				this.menu.showMergeFormButton();
			}
		}
	}

	/// <summary>
	/// Trims the history back to the base item through onHistoryClick. Nothing happens when the
	/// base item is already last, or when the history is empty, because FindIndex then returns -1,
	/// which equals Count - 1.
	/// </summary>
	private void onMergeFormClick(object arg)
	{
		this.onHistoryClick(this.equipItem);
	}

	private void onMergeMoveOver(object arg)
	{
		if (this.menu != null)
		{
			// Invoke with zero delay runs showMergeOver later instead of inline within this click.
			base.Invoke("showMergeOver", 0f);
		}
	}

	private void showMergeOver()
	{
		this.initMerge(this.equipItem);
	}

	private void onEquipClick(object arg)
	{
		this.close(null);
		if (this.buttonEquipConfirmClick != null)
		{
			this.buttonEquipConfirmClick(this.equipItem);
		}
	}

	/// <summary>
	/// Forges the item at the end of the history path, adding the base item first when the history
	/// is empty. After the money check, checkItemForgeMaterial returns a negative value when the
	/// materials suffice; otherwise the result is passed to showMergeHint as a slot index.
	/// ForgeItem is set before sending so ItemUpdate can find the item.
	/// </summary>
	private void onMergeClick(object arg)
	{
		Item item = null;
		if (this.historyList.Count > 0)
		{
			item = this.historyList[this.historyList.Count - 1];
		}
		else
		{
			item = ItemHelper.createItem(this.equipItem.ItemID, 1);
			this.historyList.Add(item);
		}
		if (item == null)
		{
			return;
		}
		if (UIDataManager.getInstance().getMainMenu().checkHaveEnoughResource(item.Data.ForgeCost, GameValueType.Money, true))
		{
			int num = Calculator.checkItemForgeMaterial(item);
			this.ForgeItem = item.ItemID;
			if (num < 0)
			{
				WaitingManager.getInstance().StartConnecting();
				DataSender.ForgeItem(item);
			}
			else
			{
				TipsManager.GetInstance().ShowTips(TxtConstants.TXT_ITEMFOOD_NOT_ENOUGH);
				this.showMergeHint(num);
				this.ForgeItem = -1;
			}
		}
	}

	/// <summary>
	/// Places a hint ring on the slot at index within the layout chosen by reagent count. It reads
	/// ForgeItem, which onMergeClick therefore resets to -1 only after this call.
	/// </summary>
	private void showMergeHint(int index)
	{
		ItemSource source = SourceCache<ItemSource>.GetSource(this.ForgeItem);
		if (source == null)
		{
			return;
		}
		int count = source.ForgeReagentList.Count;
		if (count > 0)
		{
			UIRefrence component = this.menu.subMergeGrid[count - 1].GetComponent<UIRefrence>();
			int num = component.objs.Length;
			for (int i = 0; i < num; i++)
			{
				if (index == i)
				{
					Transform transform = component.objs[i].transform;
					GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("prefabs/mergeHintRing")) as GameObject;
					gameObject.transform.parent = transform;
					gameObject.transform.localPosition = Vector3.zero;
					gameObject.transform.localScale = Vector3.one;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Only plays a sound; redrawing and the forge effects happen in ItemUpdate.
	/// </summary>
	[Observer(NotifyType.ItemForge)]
	public void ForgeItemDone(GameEvent evt)
	{
		if (!this.isOpened)
		{
			return;
		}
		ItemSource itemData = (ItemSource)evt.getArgs()[0];
		AudioManager.getInstance().PlaySound(AudioConstants.SOUND_HEROLEVELUP, false);
	}

	/// <summary>
	/// First step of the effect chain: spawns an effect on every reagent slot. Only the first one
	/// registers OnMatEfxDestroy, so the next step runs once.
	/// </summary>
	private void startMatEfx()
	{
		ItemSource source = SourceCache<ItemSource>.GetSource(this.ForgeItem);
		if (source == null)
		{
			return;
		}
		int count = source.ForgeReagentList.Count;
		if (count > 0)
		{
			UIRefrence component = this.menu.subMergeGrid[count - 1].GetComponent<UIRefrence>();
			int num = component.objs.Length;
			GameObject gameObject = null;
			for (int i = 0; i < num; i++)
			{
				Transform transform = component.objs[i].transform;
				GameObject gameObject2 = UnityEngine.Object.Instantiate(Resources.Load("FX/ui-zhuangbeihecheng2")) as GameObject;
				gameObject2.transform.parent = transform;
				gameObject2.transform.localPosition = Vector3.zero;
				gameObject2.transform.localScale = Vector3.one;
				this.MergeItemEfx.Add(gameObject2);
				if (gameObject == null)
				{
					gameObject = gameObject2;
				}
			}
			if (gameObject != null)
			{
				gameObject.GetComponent<DelayedDestroyController>().SetOnDestory(new Action(this.OnMatEfxDestroy));
			}
		}
	}

	/// <summary>
	/// Spawns one effect per slot under the grid root and tweens each over 0.5 seconds from the
	/// slot's position plus the grid's first child offset to the merge item. Only the first effect
	/// chains on to OnMatEfxMoveOver.
	/// </summary>
	private void OnMatEfxDestroy()
	{
		ItemSource source = SourceCache<ItemSource>.GetSource(this.ForgeItem);
		if (source == null)
		{
			return;
		}
		int count = source.ForgeReagentList.Count;
		if (count > 0)
		{
			UIRefrence component = this.menu.subMergeGrid[count - 1].GetComponent<UIRefrence>();
			int num = component.objs.Length;
			GameObject gameObject = null;
			for (int i = 0; i < num; i++)
			{
				Transform transform = component.objs[i].transform;
				GameObject gameObject2 = UnityEngine.Object.Instantiate(Resources.Load("FX/ui-zhuangbeidian")) as GameObject;
				gameObject2.transform.parent = this.menu.subMergeGrid[count - 1].transform;
				gameObject2.transform.localPosition = Vector3.zero;
				gameObject2.transform.localScale = Vector3.one;
				this.MergeItemEfx.Add(gameObject2);
				TweenPosition tweenPosition = gameObject2.AddComponent<TweenPosition>();
				tweenPosition.from = transform.localPosition + this.menu.subMergeGrid[count - 1].transform.GetChild(0).localPosition;
				tweenPosition.to = this.menu.mergeItem.transform.localPosition;
				tweenPosition.duration = 0.5f;
				if (gameObject == null)
				{
					gameObject = gameObject2;
				}
			}
			if (gameObject != null)
			{
				gameObject.GetComponent<DelayedDestroyController>().SetOnDestory(new Action(this.OnMatEfxMoveOver));
			}
		}
	}

	private void OnMatEfxMoveOver()
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("FX/ui-zhuangbeihecheng1")) as GameObject;
		gameObject.transform.parent = this.menu.mergeItem.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = Vector3.one;
		if (gameObject != null)
		{
			gameObject.GetComponent<DelayedDestroyController>().SetOnDestory(new Action(this.OnMatItemEfxOver));
		}
		this.MergeItemEfx.Add(gameObject);
	}

	/// <summary>
	/// Steps back one level from the forged item. If the item sits at index 2, entry 1 is shown and
	/// everything after it is trimmed. At index 0, or when the item is not found, the view is left
	/// as it is. ForgeItem is cleared last.
	/// </summary>
	private void OnMatItemEfxOver()
	{
		ItemSource itemData = SourceCache<ItemSource>.GetSource(this.ForgeItem);
		int num = this.historyList.FindIndex((Item h) => h.ItemID == itemData.ItemID);
		if (num > 0)
		{
			num--;
			Item item = this.historyList[num];
			this.onHistoryClick(item);
		}
		this.ForgeItem = -1;
	}

	/// <summary>
	/// When inventory changes while the panel is open, this stops the waiting indicator. If a forge
	/// is pending, it trims the history to the forged item, redraws its recipe with the new counts
	/// and defers the effect chain. initDetail then refreshes the owned counts.
	/// </summary>
	[Observer(NotifyType.ItemListUpdate)]
	public void ItemUpdate(GameEvent evt)
	{
		if (!this.isOpened)
		{
			return;
		}
		WaitingManager.getInstance().StopConnecting();
		if (this.ForgeItem > 0)
		{
			this.refreshHitory(this.ForgeItem);
			base.Invoke("startMatEfx", 0f);
		}
		this.initDetail();
		Debug.Log("ItemUpdate");
	}

	private void DestoryEfx()
	{
		foreach (GameObject current in this.MergeItemEfx)
		{
			if (current != null)
			{
				UnityEngine.Object.Destroy(current);
			}
		}
	}

	/// <summary>
	/// Choosing the entry that is already last does nothing. Otherwise effects are cleared and the
	/// history is trimmed to the chosen entry.
	/// </summary>
	private void onHistoryClick(object arg)
	{
		if (this.menu != null && arg != null)
		{
			Item item = (Item)arg;
			int num = this.historyList.FindIndex((Item h) => h.ItemID == item.ItemID);
			if (num == this.historyList.Count - 1)
			{
				return;
			}
			this.DestoryEfx();
			this.refreshHitory(item.ItemID);
		}
	}

	/// <summary>
	/// Keeps entries 0 to index. With 4 entries and index 1, count is 4 - 2 = 2, leaving 2 entries.
	/// If itemID is absent, index is -1 and the whole history and every trail child are removed.
	/// The recipe is then redrawn from a fresh copy.
	/// </summary>
	private void refreshHitory(int itemID)
	{
		if (this.menu != null)
		{
			int index = this.historyList.FindIndex((Item h) => h.ItemID == itemID);
			Item item = ItemHelper.createItem(itemID, 1);
			int count = this.historyList.Count - (index + 1);
			this.historyList.RemoveRange(index + 1, count);
			this.freeHistoryList(index);
			this.initMerge(item);
		}
	}

	/// <summary>
	/// Removes children for entries after index, since child i-1 mirrors entry i. Destroy takes
	/// effect at frame end, so childCount and GetChild stay stable during the loop, and
	/// repositionNow asks the grid to lay out again.
	/// </summary>
	public void freeHistoryList(int index)
	{
		GameObject gameObject = this.menu.historylistRoot.gameObject;
		for (int i = 0; i < gameObject.transform.childCount; i++)
		{
			Transform child = gameObject.transform.GetChild(i);
			if (index <= i)
			{
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}
		this.menu.historylistRoot.repositionNow = true;
	}

	/// <summary>
	/// arg must be an Item. The trail icon is instantiated directly from the list's first atlas
	/// prefab rather than taken from the pool, so the trail and the pooled icons do not share
	/// objects.
	/// </summary>
	private void onMergItemClick(object arg)
	{
		if (this.menu != null)
		{
			if (arg == null)
			{
				return;
			}
			Item item = (Item)arg;
			GameObject gameObject = UnityEngine.Object.Instantiate(this.equipList.atlasPrefab[0]) as GameObject;
			EquipItemComponent component = gameObject.GetComponent<EquipItemComponent>();
			component.setEquipItem(item, 10);
			component.setLabel(string.Empty, Color.white);
			component.setNameLabel(string.Empty, Color.white);
			component.setClickListener(new OnEvent(this.onHistoryClick));
			this.menu.addHistoryList(gameObject);
			gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			Item item2 = ItemHelper.createItem(item.ItemID, 1);
			this.historyList.Add(item2);
			this.initMerge(item);
			this.DestoryEfx();
		}
	}

	/// <summary>
	/// Steps back one level: with 3 entries, entry 1 is shown. With one entry or none, the panel
	/// closes as it would from the close button.
	/// </summary>
	private void onBackClick(object arg)
	{
		int num = this.historyList.Count - 1;
		if (num > 0)
		{
			num--;
			Item item = this.historyList[num];
			this.onHistoryClick(item);
		}
		else
		{
			this.onCloseClick(null);
		}
	}

	private void onGetItemClick(object arg)
	{
		if (this.buttonEquipGetClick != null)
		{
			this.buttonEquipGetClick(arg);
		}
	}

	/// <summary>
	/// Calls the confirm callback with null, which sets a close apart from onEquipClick, where the
	/// item is passed.
	/// </summary>
	private void onCloseClick(object arg)
	{
		if (this.menu != null)
		{
			this.close(null);
			if (this.buttonEquipConfirmClick != null)
			{
				this.buttonEquipConfirmClick(null);
			}
		}
	}
}
