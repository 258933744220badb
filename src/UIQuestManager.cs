/*
 * Runs the quest screen, with a Main tab (index 0) and a Daily tab (any other index). Opening is
 * staged: the background prefab loads first, then, after a short Invoke delay, the panel, hero
 * head and equipment prefabs, each callback setting a loaded flag. Tab changes, reopen and quest
 * notifications request a rebuild by setting needRefresh. refreshData carries it out in Update
 * once all four flags are set. List items are pooled under the panel's cacheRoot and moved between
 * it and the grid rather than destroyed.
 */
using UnityEngine;
using ui;
using System.Collections.Generic;

using model;
using COTK;
using COTK.Game;
using COTK.Controllers;
using COTK.Utils;
using CYMEZO.Game;
using CYMEZO.UIData;
using DrasaNia.Framework;
using utils;
	
	public class UIQuestManager : NUIManager
	{	
		public const int TABLIST_QUEST = 0;
		public const int TABLIST_DAILY = 1;
		private const int RESOURCE_TOTAL = 4;
		protected const string PANEL_PREFAB = "UIQuestMenu";
		protected const string HEROITEM_PREFAB = "heroSmallHeadPrefab";
		protected const string EQUIPITEM_PREFAB = "equipItemMergePrefab";
		protected const string BG_PREFAB = "UIFullBG";
		
		protected int currentTabIndex = 0;
		
		protected RecycleList questList = null;
		
		protected GameObject[] heroItems;
		protected GameObject[] equipItems;
		protected HeroHeadPrefab heroList;
		protected EquipItemPrefab equipMergeList;
		
		protected System.Collections.Generic.List<GameObject> listBtn = new List<GameObject>();
		
		protected GameObject windowPanel;
		protected GameObject windowBG;
		protected UIQuestMenu panelmenu;
		
		private bool BGLoaded = false;
		private bool MenuLoaded = false;
		private bool HeadLoaded = false;
		private bool ItemLoaded = false;
		private bool needRefresh = false;
		private bool isLoaded = false;
		
		private PopRewardPanel RewardPanel;
		
		private GameObject rootView;
		private int frameCount = 0;
		private UIGrid grid;
		private UIScrollView scrollPanel;
		
		/// <summary>
		/// arg, when given, must be a List&lt;object&gt; whose first element, if not null, is a
		/// boxed int tab index.
		/// </summary>
		public override void open (object arg)
		{
			if(arg!=null)
			{
				List<object> mlist = (List<object>) arg;				
				if(mlist[0]!=null)
				{
					this.currentTabIndex = (int)mlist[0];
				}
			}
			ui.UIManager.getInstance().openUI(new string[]{BG_PREFAB}, new OnOpenComplete(this.onOpenCompleted), 
			                                  new OnInstantiateOver[] {new OnInstantiateOver(this.onBgInstantiated)}, this.anchor, true);
		}

		private void openPanel()
		{
			COTK.ClientNotifier.Instance().Bind<UIQuestManager>(this);

			ui.UIManager.getInstance().openUI(new string[] { PANEL_PREFAB, HEROITEM_PREFAB,EQUIPITEM_PREFAB}, 
			                                  new OnOpenComplete(this.onOpenCompleted), 
			                              new OnInstantiateOver[] {new OnInstantiateOver(this.onPanelInstantiated),
			                              new OnInstantiateOver(this.onHeroItemInstantiated),
			                              new OnInstantiateOver(this.onEquipItemInstantiated)}, this.anchor, true);
		}

		public override void destory (object arg)
		{
			COTK.ClientNotifier.Instance().Unbind<UIQuestManager>(this);
			
			listBtn.Clear();
			if (heroList != null)
			{
				heroList.close();
			}

			if (equipMergeList != null)
			{
				equipMergeList.close();
			}
			if(RewardPanel!=null)
			{
				RewardPanel.close(null);
			}
			
			if(panelmenu!=null)
			{
				// clearData runs before rootView is destroyed so pooled items return to cacheRoot
				// instead of being destroyed with it.
				clearData();
				if(rootView!=null)
				GameObject.Destroy(rootView);
				panelmenu.close();
			}
			
			if (windowBG != null)
			{
				UIFullBGMenu BG = windowBG.GetComponent<UIFullBGMenu>();
				BG.close();
			}

			// Undoes what onBgInstantiated did: restores the main camera and shows the main menu
			// bars again.
			model.GameManager.getInstance().restoreMainCamera();
			CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(true);
			CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(true);
			GameObject.Destroy(this.gameObject);
		}

		/// <summary>
		/// Hides by moving the panels to y 3000 rather than deactivating them; reopen moves them
		/// back to the origin and rebuilds the current tab.
		/// </summary>
		public override void hide (object arg)
		{
			if (RewardPanel != null)
				this.RewardPanel.transform.localPosition = new Vector3(0, 3000,0);
			if (panelmenu != null) 
				this.panelmenu.transform.localPosition = new Vector3(0, 3000, 0);		
		}

		public override void reopen (object arg)
		{
			CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
			CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(false);
			if (RewardPanel != null)
				this.RewardPanel.transform.localPosition = new Vector3(0, 0, 0);
			if (panelmenu != null) 
				this.panelmenu.transform.localPosition = new Vector3(0, 0, 0);
			updateTablist(currentTabIndex);
		}
		
		/// <summary>
		/// refreshData is polled every frame once opening completes. After a build with items,
		/// frameCount holds that frame, so the grid reposition and scroll reset run once on a later
		/// frame, and then frameCount becomes -1. MoveRelative shifts the view 5 units after the
		/// reset.
		/// </summary>
		void Update()
		{ 
			if(this.isLoaded)
			{
				this.refreshData();
			}
			
			if(MenuLoaded && BGLoaded && ItemLoaded && HeadLoaded)
			{
				if(frameCount != -1 && frameCount < Time.frameCount && this.isLoaded)
				{
					frameCount = -1;					
					
					if(grid == null)
						grid = rootView.GetComponentInChildren<UIGrid>();
					grid.Reposition();
					if(scrollPanel == null)
						scrollPanel = rootView.GetComponentInChildren<UIScrollView>();
					scrollPanel.ResetPosition();
					
					scrollPanel.MoveRelative(new Vector3(5, 0, 0));
					
				}
			}
		}
		
		/// <summary>
		/// Rebuilds the list for currentTabIndex. It shows the panel, shows the hint label only for
		/// an empty list, and replaces rootView with a fresh copy of listRoot[0] under rootTab[0].
		/// It then fills the grid with one item per quest.
		/// </summary>
		private void initData()
		{
			if(panelmenu != null)
			{
				NGUItools.ShowGameObject(windowPanel, true);
				
				listBtn = new List<GameObject>();
				
				List<QuestProgress> list = new List<QuestProgress>();
				
				if(currentTabIndex==TABLIST_QUEST)
				{
					list = QuestHelper.GetQuestList(LocalCache.Gamer,QuestType.Main);
				}
				else
				{
					list = QuestHelper.GetQuestList(LocalCache.Gamer,QuestType.Daily);
				}
				if(list.Count>0)
				{
					NGUItools.ShowGameObject(panelmenu.HintLabel,false);
				}
				else
				{
					NGUItools.ShowGameObject(panelmenu.HintLabel,true);
				}
				
				// Destroying the old rootView also destroys any items still under its grid, as
				// when a quest notification requests a refresh without clearData.
				if(rootView!=null)
					GameObject.Destroy(rootView);
				rootView = Instantiate(panelmenu.listRoot[0]) as GameObject;
				rootView.transform.parent=panelmenu.rootTab[0].transform;
				rootView.transform.localPosition=Vector3.zero;
				rootView.transform.localScale = new Vector3(1f,1f,1f);
				rootView.SetActive(true);
					
				if(list.Count>0)
				{				
					grid = rootView.GetComponentInChildren<UIGrid>();
					
					UIScrollView scrollview = rootView.GetComponentInChildren<UIScrollView>();
					scrollPanel = scrollview;
					int counter = 0;
					foreach(QuestProgress q in list)
					{
						Transform obj=null;
						
						
						// Reuse takes child 0 of cacheRoot, and transToGameobject moves it under
						// the grid, so the next pass sees the next cached item. New items come
						// from listItem[0] only when the cache is empty.
						if(panelmenu.cacheRoot.transform.childCount>0){
							obj=panelmenu.cacheRoot.transform.GetChild(0);
					
						}else{
							obj=(Instantiate(panelmenu.listItem[0]) as GameObject).transform;
						}
						obj.gameObject.SetActive(true);
						UIDragScrollView dragScroll = obj.GetComponent<UIDragScrollView>();
						dragScroll.scrollView = scrollview;
						transToGameobject(q,obj,grid);
	
						obj.name = "1-"+counter;
						counter++;
					}
					
					frameCount = Time.frameCount;
				}
				else
				{
					//no data
				}
				
			}
		}
		
	private void clearData()
	{
		if(rootView==null)
			return;
		UIGrid grid = rootView.GetComponentInChildren<UIGrid>();
		if(grid!=null && grid.transform.childCount>0)
		{
			// Each pass reparents child 0 to cacheRoot, so childCount drops by one and the loop
			// ends when the grid is empty.
			while(grid.transform.childCount>0){
				Transform obj=grid.transform.GetChild(0);
				obj.parent = panelmenu.cacheRoot.transform;
				obj.gameObject.SetActive(false);
			}
		}
		
	}
		
		/// <summary>
		/// Called for both openUI calls; isLoaded then lets Update keep polling refreshData.
		/// </summary>
		private void onOpenCompleted(GameObject go)
		{			
			this.refreshData();
			isLoaded = true;
			
		}
		
		private void refreshData()
		{
			
			// Needs a pending refresh and all four prefabs loaded; otherwise the request waits for
			// a later frame.
			if(this.needRefresh && MenuLoaded &&BGLoaded && ItemLoaded && HeadLoaded)
			{
				this.initData();				
				panelmenu.showTabButton(currentTabIndex);		
				this.needRefresh = false;
				
			}
		}

		private void onHeroItemInstantiated(GameObject heroItem)
		{
			if ( heroItem != null)
			{				
				heroList = heroItem.GetComponent<HeroHeadPrefab>();
				this.heroItems = heroList.atlasPrefab;
				HeadLoaded = true;
			}			
		}
		
		private void onEquipItemInstantiated(GameObject equipItem)
		{
			if ( equipItem != null)
			{				
				equipMergeList = equipItem.GetComponent<EquipItemPrefab>();
				this.equipItems = equipMergeList.atlasPrefab;
				ItemLoaded = true;
			}			
		}

		private void onPanelInstantiated(GameObject window)
		{
			this.windowPanel = window;
			
			if (this.windowPanel != null)
			{
				
				
				panelmenu = this.windowPanel.GetComponent<UIQuestMenu>();
				
				panelmenu.registTabClick(onTabClick);
				panelmenu.registForwardClick(onForwardClick);
				panelmenu.registFinishClick(onFinishClick);
				panelmenu.registCloseClick(close);
				MenuLoaded = true;
				needRefresh = true;
				// The panel stays hidden until initData shows it on the first rebuild.
				NGUItools.ShowGameObject(this.windowPanel, false);
			}			
		}
		
		private void onBgInstantiated(GameObject windowBG)
		{
			this.windowBG = windowBG;
			if (this.windowBG != null)
			{				
				
				UIRefrence refrence = this.windowBG.GetComponent<UIRefrence>();
				

				BGLoaded = true;
				// openPanel runs after a 0.01 second delay and is called by name through Invoke,
				// so it must keep that name.
				Invoke("openPanel",0.01f);
				model.GameManager.getInstance().pauseMainCamera();
				CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
				CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(false);
			}//end if (this.windowBG != null)
		}

		/// <summary>
		/// Only QuestProgress objects are handled; anything else is left untouched. Each item gets
		/// the forward and finish handlers and the first hero and equipment atlas prefabs. It is
		/// then moved under the grid at unit scale, and MarkParentAsChanged lets its NGUI widgets
		/// find their new parent panel.
		/// </summary>
		protected void transToGameobject(object obj, Transform cacheObj, UIGrid grid)
		{
			if(obj is QuestProgress)
			{
				Transform btn = cacheObj;
				QuestProgress q = (QuestProgress)obj;
				btn.GetComponent<QuestComponent>().setForwardClickListener(this.onForwardClick);
				btn.GetComponent<QuestComponent>().setFinishClickListener(this.onFinishClick);
				btn.GetComponent<QuestComponent>().setQuest(q,heroItems[0],equipItems[0],0);

				btn.transform.parent = grid.transform;
				btn.transform.localScale = new Vector3(1,1,1);
				NGUITools.MarkParentAsChanged(btn.gameObject);
			}
			
		}
		
		private void onTabClick(object arg)
		{
			
			if(arg!=null)
			{
				string tag = (string) arg;
				// The tab tag is parsed as an int, so a non-numeric tag throws FormatException.
				int index = int.Parse(tag);
				
				showTablist(index);
			}
		}
		
		private void onForwardClick(object arg)
		{
			if(arg != null)
			{
				QuestProgress quest = (QuestProgress) arg;
				Redirection dir = quest.Data.Redirection;
				RedirectionManager.UIRedirection(dir, this.windowBG);
			}
		}
		
		/// <summary>
		/// Starts the connecting indicator and sends the completion; onQuestComplete stops the
		/// indicator when the QuestComplete notification arrives.
		/// </summary>
		private void onFinishClick(object arg)
		{
			if(arg != null)
			{
				QuestProgress quest = (QuestProgress) arg;
				WaitingManager.getInstance().StartConnecting();
				DataSender.CompleteQuest(quest);
				
				
			}
			
		}	
		
		[Observer(COTK.NotifyType.QuestComplete)]
		public void onQuestComplete (GameEvent evt)
		{	
			AudioManager.getInstance().PlaySound(AudioConstants.SOUND_FINISHIQUEST);
			WaitingManager.getInstance().StopConnecting();
			// The first event argument is the quest id, which is used to look up its rewards. The
			// popup arguments go in this order: reward list, reward items, finish callback,
			// experience.
			int questID = (int)evt.getArgs()[0];
			QuestSource quest = SourceCache<QuestSource>.GetSource(questID);
			
			List<object> arglist = new List<object>();
			arglist.Add(quest.RewardList);
			arglist.Add( quest.RewardItemList);
			arglist.Add( new OnEvent(onFinishOver));
			arglist.Add( quest.RewardExp);
			MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/rewardBoxControl",arglist, true, false);
			
			needRefresh = true;
		}
		
		[Observer(COTK.NotifyType.QuestAccept)]
		public void onQuestAdd (GameEvent evt)
		{	
			
			needRefresh = true;
		}
	
	[Observer(COTK.NotifyType.GamerBuyMoney)]
	public void onGamerBuyMoney (GameEvent evt)
	{	
		needRefresh = true;
	}
		
		private void onFinishOver(object arg)
		{				
		}
		
		protected void showTablist(int index)
		{	if(panelmenu != null)
			{
				// Clicking the current tab does nothing.
				if(currentTabIndex==index){return;}
				currentTabIndex=index;
				updateTablist(index);
			}
			
		}
		
		/// <summary>
		/// Returns pooled items to cacheRoot now; the rebuild itself happens when Update next calls
		/// refreshData.
		/// </summary>
		protected void updateTablist(int index)
		{	
			if(panelmenu != null)
			{
				clearData();
				needRefresh = true;
			}
			
		}

	
}
