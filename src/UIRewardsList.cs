/*
 * Lays out reward items as icons in a UIGrid and can reveal them one at a time. ShowRewards clears
 * the old icons and sorts the items into hero and item buckets. It then attaches icons at once, or
 * first loads the two icon prefab sets, whose callbacks do the attaching. loadType picks the icon
 * source, and ClearRewards undoes that same source. With waitSlide, icons start at zero scale in
 * objs; SlideShow pops them in, and Next with Update scrolls the view past five.
 */
using UnityEngine;
using System.Collections.Generic;
using utils;
using ui;
using System;
using model.hero;

public class UIRewardsList : MonoBehaviour {

	static readonly int HEADNUM_PER_ATLAS = 100;
	/// <summary>
	/// Seconds each pop-in tween lasts, and also the delay before Next handles the following icon.
	/// </summary>
	static readonly float OUT_DURATION = 0.1f;
	/// <summary>
	/// Seconds one scroll step runs in Update before the view snaps to its target and Next resumes.
	/// </summary>
	static readonly float SLIDE_DURATION = 0.2f;

	/// <summary>
	///头部贴图
	/// </summary>
	protected const string EQUIPITEM_PREFAB = "equipItemPrefab";
	protected const string HEROITEM_PREFAB = "heroHeadPrefab";

	public UIGrid grid;
	public float headSize = 1f;
	/// <summary>
	/// Chooses where icons come from and how ClearRewards disposes of them; with None, icons are
	/// copies of the first loaded prefab, so both prefab sets must load first.
	/// </summary>
	public IconLoadType loadType = IconLoadType.ComponentCache;
	/// <summary>
	/// When true, pressing an icon shows a shared info frame for its hero or item and releasing
	/// hides it.
	/// </summary>
	[HideInInspector]
	public bool showIconFrame = true;

	/// <summary>
	/// 如果为true 则要手动调用SlideShow方法 否则不等待直接屏蔽
	/// </summary>
	public bool waitSlide;


	private List<CYMEZO.Game.Item> totalItems;

	/// <summary>
	/// Hero-type items with a positive ItemID; AttachHeroItems does nothing while this is null.
	/// </summary>
	private 	List<CYMEZO.Game.Item> heroes;
	private List<CYMEZO.Game.Item> heroWholes;
	private List<CYMEZO.Game.Item> heroFras;

	/// <summary>
	/// Holds the list ItemHelper.analyseItems returned, which is then split by Data.Type into the
	/// four lists below plus elseItems.
	/// </summary>
	private 	List<CYMEZO.Game.Item> items;
	private List<CYMEZO.Game.Item> equipWholes;
	private List<CYMEZO.Game.Item> equipFras;
	private List<CYMEZO.Game.Item> scrollWholes;
	private List<CYMEZO.Game.Item> scrollFras;
	private List<CYMEZO.Game.Item> elseItems;

	public List<HeroHeadComponent> heroComs;
	public List<HeroHeadComponent> heroWholeComs;
	public List<HeroHeadComponent> heroFraComs;

	/// <summary>
	/// Every non-hero icon, including elseItems icons, which belong to none of the category lists.
	/// </summary>
	public List<EquipItemComponent> itemComs;
	public List<EquipItemComponent> equipComs;
	public List<EquipItemComponent> equipFraComs;
	public List<EquipItemComponent> scrollComs;
	public List<EquipItemComponent> scrollFraComs;

	protected GameObject[] heroItems;
	protected HeroHeadPrefab heroList;

	protected GameObject[] equipItems;
	protected EquipItemPrefab equipList;

	/// <summary>
	/// Set once the matching prefab set is instantiated, so later ShowRewards calls with loadType
	/// None skip loading.
	/// </summary>
	protected bool initHero;
	protected bool initEquip;

	/// <summary>
	/// Icons waiting to pop in, in attach order; filled only when waitSlide is true.
	/// </summary>
	private List<GameObject> objs;

	private UIScrollView scrollView;

	/// <summary>
	/// Local distance one scroll step moves the view, negative so content moves left.
	/// </summary>
	private float slide_once = -115f;

	private int windex;
	private bool isPlaying;
	protected OnEvent buttonCenterClick;
	/// <summary>
	/// True while Update is running a scroll step.
	/// </summary>
	private bool isSilde;
	/// <summary>
	/// Set when a scroll step ends so the next Next call pops an icon instead of starting another
	/// step; each pop clears it.
	/// </summary>
	private bool isSildeOver;
	private float slidBeginTime;
	private float slidLastTime;

	private Action slideOverCallBack;

	void Start()
	{
		// One scroll step equals one cell width to the left. ClearRewards skips its scroll reset
		// while scrollView is still null.
		slide_once = - grid.cellWidth;
		scrollView =  grid.transform.parent.GetComponent<UIScrollView>();
	}

	/// <summary>
	/// 显示奖励列表
	/// </summary>
	/// <param name="mitems"></param>
	public void ShowRewards(List<CYMEZO.Game.Item> mitems )
	{
		
		// Clearing first removes the previous icons and nulls every list, so a null mitems leaves
		// an empty grid with null lists.
		ClearRewards ();
		objs = new List<GameObject>();

		if (mitems != null) {
			totalItems = mitems;

			heroes= new List<CYMEZO.Game.Item>();
			items = new List<CYMEZO.Game.Item>();
			
			heroWholes = new List<CYMEZO.Game.Item>();
			heroFras= new List<CYMEZO.Game.Item>();
			
			
			equipWholes = new List<CYMEZO.Game.Item>();
			equipFras= new List<CYMEZO.Game.Item>();
			scrollWholes = new List<CYMEZO.Game.Item>();
			scrollFras= new List<CYMEZO.Game.Item>();
			elseItems= new List<CYMEZO.Game.Item>();
			
			
			
			foreach(CYMEZO.Game.Item item in mitems)
			{
				// Items with ItemID zero or below are dropped, as are those that are neither hero
				// nor item types.
				if(item.ItemID>0)
				{
					if(ItemHelper.IsHeroType(item))
					{
						heroes.Add(item);
						// Only the Hero type makes whole icons; any other hero type stays in
						// heroes without an icon unless it is a HeroFragment.
						if(item.Data.Type == CYMEZO.Game.ItemType.Hero)
						{
							// A stack of whole heroes becomes single entries, one icon each:
							// Number 3 gives three count-one items with the same ItemID and
							// HeroLevel.
							if(item.Number>1)
							{
								for(int i =0; i<item.Number;i++)
								{
									CYMEZO.Game.Item it = new CYMEZO.Game.Item(item.ItemID,1);
									it.HeroLevel = item.HeroLevel;
									heroWholes.Add(it);
								}
							}
							else
							{
								heroWholes.Add(item);
							}
						}
						else if(item.Data.Type == CYMEZO.Game.ItemType.HeroFragment)
						{
							heroFras.Add(item);
						}
					}
					else if(ItemHelper.IsItemType(item))
					{
						items.Add(item);
					}
				}
			}
			
			
			//整合装备数据
			items = ItemHelper.analyseItems(items);
			
			// Anything not equip, scroll or one of their fragments goes to elseItems.
			foreach(CYMEZO.Game.Item item in items)
			{
				if(item.Data.Type == CYMEZO.Game.ItemType.Equip)
				{
					equipWholes.Add(item);
				}
				else if(item.Data.Type == CYMEZO.Game.ItemType.EquipFragment)
				{
					equipFras.Add(item);
				}
				else if(item.Data.Type == CYMEZO.Game.ItemType.Scroll)
				{
					scrollWholes.Add(item);
				}
				else if(item.Data.Type == CYMEZO.Game.ItemType.ScrollFragment)
				{
					scrollFras.Add(item);
				}
				else elseItems.Add(item);
			}


			// Icons are built now unless loadType is None and a prefab set is still unloaded; then
			// both prefabs are opened and their callbacks attach later.
			if(loadType !=IconLoadType.None || (initHero && initEquip))
			{
				AttachHeroItems();
				AttachEquipItems();
			}
			else
			{
				UIManager.getInstance().openUI(new string[]{HEROITEM_PREFAB,EQUIPITEM_PREFAB},
				                               onOpenCompleted,
				                               new OnInstantiateOver[]{onHeroItemInstantiated,onEquipItemInstantiated},
				                               null, true);
			}
		}
	}


	protected void onOpenCompleted(GameObject window)
	{	
	}
	public void GetHeroComponent()
	{
		
	}

	/// <summary>
	/// Builds one icon per whole hero, then one per fragment stack, each parented to the grid at
	/// zero position. The heroes check guards calls made while the lists are null.
	/// </summary>
	private void AttachHeroItems()
	{
		heroComs = new List<HeroHeadComponent>();
		heroWholeComs = new List<HeroHeadComponent>();
		heroFraComs = new List<HeroHeadComponent>();

		if(heroes!=null)
		{
			//创建prefabs的对象
			foreach(CYMEZO.Game.Item uitem in heroWholes)
			{
				int heroId = uitem.Data.HeroID;
				GameObject heroObject;
				// Whatever object the chosen source returns must carry a HeroHeadComponent; the
				// steps below set its name, parent, position and scale.
				if (loadType ==IconLoadType.IconUtil)
				{
					heroObject = IconUtil.getInstance().LoadIcon(uitem);
				}
				else if(loadType ==IconLoadType.ComponentCache)
				{
					heroObject = ComponentCache.GetInstance().Take<HeroHeadComponent>(grid.gameObject,string.Empty).gameObject ;
				}
				else
				{
					heroObject = Instantiate(heroItems[0]) as GameObject;
				}
				heroObject.name = "hero1";
				
				HeroHeadComponent heroHead = heroObject.GetComponent<HeroHeadComponent>();
				heroComs.Add(heroHead);
				heroWholeComs.Add(heroHead);
				
				model.hero.HeroContainer con = HeroUtils.convertToHeroContainer(heroId,0,0,null,uitem.ItemID);
				// Only whole heroes get the item's level.
				con.Hero.Level = uitem.HeroLevel;
				
				List<HeroHeadComponent.HeroHeadPart> parts = new List<HeroHeadComponent.HeroHeadPart>();
				parts.Add(HeroHeadComponent.HeroHeadPart.Background);
				parts.Add(HeroHeadComponent.HeroHeadPart.rarity);
				
				heroHead.setHeadWithArgs(con,parts);
				
				heroObject.transform.parent = grid.gameObject.transform;
				heroObject.transform.localPosition = Vector3.zero;
				heroObject.transform.localScale = Vector3.one * this.headSize;
				// With waitSlide the icon is hidden at zero scale and queued for SlideShow;
				// otherwise it stays at headSize.
				if(waitSlide)
				{
					heroObject.transform.localScale = Vector3.zero;
					objs.Add(heroObject);
				}
			}
			//创建prefabs的对象
			foreach(CYMEZO.Game.Item uitem in heroFras)
			{
				int heroId = uitem.Data.HeroID;
				GameObject heroObject;
				if (loadType ==IconLoadType.IconUtil)
				{
					heroObject = IconUtil.getInstance().LoadIcon(uitem);
				}
				else if(loadType ==IconLoadType.ComponentCache)
				{
					heroObject = ComponentCache.GetInstance().Take<HeroHeadComponent>(grid.gameObject,string.Empty).gameObject ;
				}
				else
				{
					heroObject = Instantiate(heroItems[0]) as GameObject;
				}
				heroObject.name = "hero2";
				
				HeroHeadComponent heroHead = heroObject.GetComponent<HeroHeadComponent>();
				heroComs.Add(heroHead);
				heroFraComs.Add(heroHead);
				
				model.hero.HeroContainer con = HeroUtils.convertToHeroContainer(heroId,0,0,null,uitem.ItemID);
				
				List<HeroHeadComponent.HeroHeadPart> parts = new List<HeroHeadComponent.HeroHeadPart>();
				parts.Add(HeroHeadComponent.HeroHeadPart.Background);
				parts.Add(HeroHeadComponent.HeroHeadPart.rarity);
				
				heroHead.setHeadWithArgs(con,parts);
				// A single fragment shows no count; Number 5 sets the label to "x5".
				if(uitem.Number<=1)
				{
					heroHead.levelInfo.GetComponent<UILabel>().text = string.Empty;
				}
				else{
					heroHead.levelInfo.GetComponent<UILabel>().text = "x"+uitem.Number;
				}
					
				heroObject.transform.parent = grid.gameObject.transform;
				heroObject.transform.localPosition = Vector3.zero;
				heroObject.transform.localScale = Vector3.one * this.headSize;
				if(waitSlide)
				{
					heroObject.transform.localScale = Vector3.zero;
					objs.Add(heroObject);
				}
			}

			grid.Reposition();
			if(showIconFrame)
			{
				// Each icon gets its own Wraper, captured by its press and release lambdas, so the
				// frame shown belongs to that icon.
				foreach(HeroHeadComponent hhc in heroComs)
				{
					Wraper w = new Wraper(hhc.getHero(),hhc.gameObject);
					hhc.setPressListener((obj)=>  w.FrameVisible());
					hhc.setReleaseListener((obj) => w.FrameUnVisible());
				}
			}
		}
	}
	
	/// <summary>
	/// Builds icons for equip wholes, equip fragments, scroll wholes, scroll fragments and
	/// elseItems, in that order. All go into itemComs; elseItems go into no category list.
	/// </summary>
	private void AttachEquipItems()
	{
		itemComs = new List<EquipItemComponent>();


		equipComs = new List<EquipItemComponent>();
		equipFraComs = new List<EquipItemComponent>();
		scrollComs = new List<EquipItemComponent>();
		scrollFraComs = new List<EquipItemComponent>();

		if(items!=null)
		{
			
			//创建prefabs的对象
			foreach(CYMEZO.Game.Item uitem in equipWholes)
			{
				GameObject heroObject;
				if (loadType ==IconLoadType.IconUtil)
				{
					heroObject = IconUtil.getInstance().LoadIcon(uitem);
				}
				else if(loadType ==IconLoadType.ComponentCache)
				{
					heroObject = ComponentCache.GetInstance().Take<EquipItemComponent>(grid.gameObject,string.Empty).gameObject ;
				}
				else
				{
					heroObject = Instantiate(equipItems[0]) as GameObject;
				}
				heroObject.name = "i1";

				EquipItemComponent com = heroObject.GetComponent<EquipItemComponent>();
				itemComs.Add(com);
				equipComs.Add(com);
				com.setEquipItem(uitem,10);
				
				// Exactly one shows no label; any other count, zero included, shows "x" plus the
				// count, such as "x12".
				if(uitem.Number ==1)
				{
					com.setLabel(string.Empty,Color.white);
				}
				else
				{
					com.setLabel("x"+uitem.Number,Color.white);
				}

					
				heroObject.transform.parent = grid.gameObject.transform;
				heroObject.transform.localPosition = Vector3.zero;
				heroObject.transform.localScale = Vector3.one * this.headSize;
				if(waitSlide)
				{
					heroObject.transform.localScale = Vector3.zero;
					objs.Add(heroObject);
				}
			}
			
			foreach(CYMEZO.Game.Item uitem in equipFras)
			{
				GameObject heroObject;
				if (loadType ==IconLoadType.IconUtil)
				{
					heroObject = IconUtil.getInstance().LoadIcon(uitem);
				}
				else if(loadType ==IconLoadType.ComponentCache)
				{
					heroObject = ComponentCache.GetInstance().Take<EquipItemComponent>(grid.gameObject,string.Empty).gameObject ;
				}
				else
				{
					heroObject = Instantiate(equipItems[0]) as GameObject;
				}
				heroObject.name = "i2";
				
				EquipItemComponent com = heroObject.GetComponent<EquipItemComponent>();
				itemComs.Add(com);
				equipFraComs.Add(com);
				com.setEquipItem(uitem,10);
				
				if(uitem.Number ==1)
				{
					com.setLabel(string.Empty,Color.white);
				}
				else
				{
					com.setLabel("x"+uitem.Number,Color.white);
				}
				
				
				heroObject.transform.parent = grid.gameObject.transform;
				heroObject.transform.localPosition = Vector3.zero;
				heroObject.transform.localScale = Vector3.one * this.headSize;
				if(waitSlide)
				{
					heroObject.transform.localScale = Vector3.zero;
					objs.Add(heroObject);
				}
			}
			
			foreach(CYMEZO.Game.Item uitem in scrollWholes)
			{
				GameObject heroObject;
				if (loadType ==IconLoadType.IconUtil)
				{
					heroObject = IconUtil.getInstance().LoadIcon(uitem);
				}
				else if(loadType ==IconLoadType.ComponentCache)
				{
					heroObject = ComponentCache.GetInstance().Take<EquipItemComponent>(grid.gameObject,string.Empty).gameObject ;
				}
				else
				{
					heroObject = Instantiate(equipItems[0]) as GameObject;
				}
				heroObject.name = "s1";
				
				EquipItemComponent com = heroObject.GetComponent<EquipItemComponent>();
				itemComs.Add(com);
				scrollComs.Add(com);
				com.setEquipItem(uitem,10);
				
				if(uitem.Number ==1)
				{
					com.setLabel(string.Empty,Color.white);
				}
				else
				{
					com.setLabel("x"+uitem.Number,Color.white);
				}
				
				heroObject.transform.parent = grid.gameObject.transform;
				heroObject.transform.localPosition = Vector3.zero;
				heroObject.transform.localScale = Vector3.one * this.headSize;
				if(waitSlide)
				{
					heroObject.transform.localScale = Vector3.zero;
					objs.Add(heroObject);
				}
			}
			
			foreach(CYMEZO.Game.Item uitem in scrollFras)
			{
				GameObject heroObject;
				if (loadType ==IconLoadType.IconUtil)
				{
					heroObject = IconUtil.getInstance().LoadIcon(uitem);
				}
				else if(loadType ==IconLoadType.ComponentCache)
				{
					heroObject = ComponentCache.GetInstance().Take<EquipItemComponent>(grid.gameObject,string.Empty).gameObject ;
				}
				else
				{
					heroObject = Instantiate(equipItems[0]) as GameObject;
				}
				heroObject.name = "s2";
				
				EquipItemComponent com = heroObject.GetComponent<EquipItemComponent>();
				itemComs.Add(com);
				scrollFraComs.Add(com);
				com.setEquipItem(uitem,10);
				
				if(uitem.Number ==1)
				{
					com.setLabel(string.Empty,Color.white);
				}
				else
				{
					com.setLabel("x"+uitem.Number,Color.white);
				}
				
				
				heroObject.transform.parent = grid.gameObject.transform;
				heroObject.transform.localPosition = Vector3.zero;
				heroObject.transform.localScale = Vector3.one * this.headSize;
				if(waitSlide)
				{
					heroObject.transform.localScale = Vector3.zero;
					objs.Add(heroObject);
				}
			}



			
			foreach(CYMEZO.Game.Item uitem in elseItems)
			{
				GameObject heroObject;
				if (loadType ==IconLoadType.IconUtil)
				{
					heroObject = IconUtil.getInstance().LoadIcon(uitem);
				}
				else if(loadType ==IconLoadType.ComponentCache)
				{
					heroObject = ComponentCache.GetInstance().Take<EquipItemComponent>(grid.gameObject,string.Empty).gameObject ;
				}
				else
				{
					heroObject = Instantiate(equipItems[0]) as GameObject;
				}
				heroObject.name = "s3";
				
				EquipItemComponent com = heroObject.GetComponent<EquipItemComponent>();
				itemComs.Add(com);
				com.setEquipItem(uitem,10);
				
				
				if(uitem.Number ==1)
				{
					com.setLabel(string.Empty,Color.white);
				}
				else
				{
					com.setLabel("x"+uitem.Number,Color.white);
				}
				
				heroObject.transform.parent = grid.gameObject.transform;
				heroObject.transform.localPosition = Vector3.zero;
				heroObject.transform.localScale = Vector3.one * this.headSize;
				if(waitSlide)
				{
					heroObject.transform.localScale = Vector3.zero;
					objs.Add(heroObject);
				}
			}



			grid.Reposition();
			if(showIconFrame)
			{
				foreach(EquipItemComponent eic in itemComs)
				{
					Wraper w = new Wraper(eic.getEquipItem(),eic.gameObject);
					eic.setPressListener((obj)=>  w.FrameVisible());
					eic.setReleaseListener((obj) => w.FrameUnVisible());
				}
			}
		}
	}
	 


	/// <summary>
	/// Pairs one icon with its hero or item for the shared info frame; isHero records which
	/// constructor ran and so which field is set.
	/// </summary>
	class Wraper
	{
		private CYMEZO.Game.Item item;
		private GameObject frameObj;
		private UIIconFrameInfo frameUI;
		private GameObject head;

		private HeroContainer hcon;
		private bool isHero;
		public Wraper(CYMEZO.Game.Item item, GameObject head) 
		{
			this.item = item;
			this.head = head;
			isHero = false;
		}
		
		public Wraper(HeroContainer hcon,GameObject head)
		{
			this.hcon = hcon;
			this.head = head;
			isHero = true;
		}
		
		public void FrameVisible()
		{
			// The frame object comes from a shared cache and may be null. Then nothing is shown
			// and FrameUnVisible does nothing.
			frameObj = ui.IconInfoComCache.GetInstance().GetEquipInfoObj();
			if(frameObj!=null)
			{
				frameUI = frameObj.GetComponent<UIIconFrameInfo>();
				

				UIPanel panel = FindTopComponent.findParent<UIPanel>(head.transform);
				if(panel!=null)
				{
					// One depth above the icon's nearest UIPanel keeps the frame drawn over the
					// list.
					frameUI.panel.depth = panel.depth+1;
				}
				
				frameObj.transform.position = head.transform.position+new Vector3(0f,0.4f,0f);
				frameObj.transform.localScale = Vector3.one;

				if(isHero)
				{
					frameUI.SetHero(hcon);
				}
				else
				{
					frameUI.SetItem(item);
				}
				frameUI.ShowFrame(true);
			}
			
		}
		
		public void FrameUnVisible()
		{
			if(frameObj !=null)
			{
				 frameUI.ShowFrame(false);
			}
		}
		
		
		public void Destroy()
		{
			if(frameObj!=null)
			{
				 ui.IconInfoComCache.GetInstance().PoolEquipInfoObj();
			}
		
		}
	}


	/// <summary>
	/// Keeps the holder for OnDestroy and its atlas prefabs for loadType None, marks heroes loaded
	/// and builds hero icons for the current lists.
	/// </summary>
	protected void onHeroItemInstantiated(GameObject heroItem)
	{
		if(heroItem != null)
		{
			heroList = heroItem.GetComponent<HeroHeadPrefab>();
			heroItems = heroList.atlasPrefab;
			
			initHero = true;
			AttachHeroItems();
		}
	}
	
	protected void onEquipItemInstantiated(GameObject equipPrefab)
	{
		if(equipPrefab != null)
		{
			equipList = equipPrefab.GetComponent<EquipItemPrefab>();
			equipItems = equipList.atlasPrefab;
			
			initEquip = true;
			AttachEquipItems();
		}
	}
	/// <summary>
	/// Forgets all lists, resets the scroll and empties the grid in the way that matches loadType.
	/// </summary>
	public void ClearRewards()
	{

		totalItems = null;

		heroes = null;
		heroWholes = null;
		heroFras = null;
		
		items = null;
		equipWholes = null;
		equipFras = null;
		scrollWholes = null;
		scrollFras = null;
		elseItems = null;
		
		itemComs = null;
		equipComs = null;
		equipFraComs = null;
		scrollComs = null;
		scrollFraComs = null;
		
		heroComs = null;
		heroWholeComs = null;
		heroFraComs = null;

		objs = null;

		// Moving by the negative of the local x returns the view to x = 0; at -230 it moves by
		// +230.
		if(scrollView !=null)
		{
			scrollView =  grid.transform.parent.GetComponent<UIScrollView>();
			scrollView.MoveRelative(new Vector3(-scrollView.transform.localPosition.x,0,0));
		}

		if(loadType==IconLoadType.ComponentCache)
		{
			// Children are copied into a list first so the loop does not depend on the grid's
			// child list while icons are pooled or destroyed.
			int childCount = grid.gameObject.transform.childCount;
			List<Transform> children = new List<Transform>();

			if(childCount > 0)
			{
				
				for(int i=0; i<childCount;i++)
				{
					Transform ttt = grid.gameObject.transform.GetChild(i);
					children.Add(ttt);
				}
			}

			foreach(Transform t in children)
			{
				// Removes the TweenScale components Next added, so a reused icon does not carry
				// old pop-in tweens.
				TweenScale[] scales = t.GetComponents<TweenScale>();
				foreach(TweenScale s in scales)
				{
					Destroy(s);
				}

				if(t.GetComponent<HeroHeadComponent>()!=null)
				{
					
					HeroHeadComponent com = t.GetComponent<HeroHeadComponent>();
					com.setPressListener(null);
					com.setReleaseListener(null);
					
					ComponentCache.GetInstance().Pool<HeroHeadComponent>(t.gameObject);
				}
				else if(t.GetComponent<EquipItemComponent>()!=null)
				{
					EquipItemComponent com = t.GetComponent<EquipItemComponent>();
					com.setPressListener(null);
					com.setReleaseListener(null);
					ComponentCache.GetInstance().Pool<EquipItemComponent>(t.gameObject);
				}
				else
				{
					Debug.LogError("no com");
					Destroy(t.gameObject);
				}
			}
			children.Clear();
		}
		else
		{
			//遍历移除
			for(int i=0; i<grid.transform.childCount;i++)
				Destroy(grid.transform.GetChild(i).gameObject);
			// Destroy waits until the end of the frame; detaching makes the grid report no
			// children at once.
			grid.transform.DetachChildren();
		}
		
	}
	/// <summary>
	/// Runs only when waitSlide is set; otherwise the callback is neither stored nor called.
	/// </summary>
	public void SlideShow(Action callBack = null)
	{
		if(waitSlide)
		{
			slideOverCallBack = callBack;
			windex = 0;
			isPlaying = true;
			Next();
		}
	}

	/// <summary>
	/// Pops objs[windex] in, or from the sixth icon on, first starts a scroll step that Update ends
	/// by calling back here. Each pop schedules the next call after OUT_DURATION. With eight icons,
	/// icons 0 to 4 pop directly, and a step runs before each of 5, 6 and 7. When objs is null or
	/// used up, isPlaying clears and the callback runs.
	/// </summary>
	private void Next()
	{
		if(objs !=null && objs.Count>windex)
		{
			if(windex>=5 && !isSildeOver)
			{
				isSilde = true;
				slidLastTime = Time.time;
				slidBeginTime = Time.time;
			}
			else
			{

				GameObject one = objs[windex];
				TweenScale ts= one.AddComponent<TweenScale>();
				ts.from = Vector3.one * 2.5f;
				ts.to = Vector3.one * this.headSize;
				ts.duration = OUT_DURATION;
				ts.ResetToBeginning();
				ts.Play();
				
				windex++;
				isSildeOver = false;
				Invoke("Next",OUT_DURATION);
			}
		}
		else
		{
			isPlaying = false;
			if(slideOverCallBack!=null)
				slideOverCallBack();
		}
	}

	void OnDestroy()
	{
		if(equipList !=null)
			equipList.close();
		if(heroList !=null)
			heroList.close();
	}

	/// <summary>
	/// Each frame moves the view by slide_once times the share of SLIDE_DURATION since the last
	/// frame. After SLIDE_DURATION it snaps to the target and calls Next.
	/// </summary>
	void Update()
	{
		if(isSilde)
		{
			if(Time.time - slidBeginTime>SLIDE_DURATION)
			{
				isSilde = false;
				isSildeOver = true;
				// Shifts windex - 4 cells: slide_once -115 gives -115 at windex 5 and -230 at
				// windex 6. Snapping drops the drift of the per-frame moves.
				float target = (windex-4) * slide_once;
				float current = scrollView.transform.localPosition.x;
				scrollView.MoveRelative(new Vector3(target-current,0,0));
				Next();
			}
			else
			{
				scrollView.MoveRelative(new Vector3(slide_once*(Time.time-slidLastTime)/SLIDE_DURATION,0,0));
				slidLastTime = Time.time;
			}
		}
	}


	public enum IconLoadType
	{
		ComponentCache,
		IconUtil,
		None
	}
}
