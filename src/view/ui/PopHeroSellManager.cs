/*
 * Confirms a batch hero sale by showing the number of heroes, a resource count and the heroes in a
 * recycle list; confirming passes the menu's argument to the caller. open unpacks [confirm,
 * heroes, resNum] with defaults and calls openUI, which loads the menu and hero-list prefabs
 * together. Each instantiation callback sets its own flag, and Update runs initData once when both
 * flags are set. openUI, initData and transToGameobject are virtual, so subclasses can change what
 * is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CYMEZO.Game;
using model.hero;


namespace view.ui
{
	public class PopHeroSellManager : PopManager
	{
		protected const string UI_PREFAB = "PopSellHeroMenu";
		protected const string HEROITEM_PREFAB = "sellHeroList";
		protected PopHeroSellMenu menu;
		protected GameObject window;
		
		protected OnEvent confirmCallBack;
		public Transform parent;

		protected List<HeroContainer> heroSellList;
		protected int resNum;
		
		protected HeroList heroMenu;
		protected RecycleList heroList;
		
		protected bool HeadLoaded = false;
		protected bool MenuLoaded = false;
		protected bool needRefresh = false;

		protected void onOpenCompleted(GameObject go){}
		
		/// <summary>
		/// Waits for both prefabs, because initData needs both menu and heroMenu.
		/// </summary>
		void Update()
		{
			if (needRefresh && MenuLoaded && HeadLoaded)
			{
				needRefresh = false;
				initData();
			}
		}
		
		protected void onInstantiated(GameObject window)
		{
			this.window = window; 
			if (null != this.window)
			{
				menu = this.window.GetComponent<PopHeroSellMenu>();
				menu.registConfirmClick(onConfirmClick);
				menu.registCloseClick(close);
				MenuLoaded = true;
				needRefresh = true;
			}
		}
		
		protected void onHeroItemInstantiated(GameObject heroItem)
		{
			if (heroItem != null)
			{
				heroMenu = heroItem.GetComponent<HeroList>();
				RecycleList HeroRecycleList = heroItem.GetComponentInChildren<RecycleList>();
				HeroRecycleList.setTransformFunction(transToGameobject);
				heroList = HeroRecycleList;
				HeadLoaded = true;
			}
		}
		
		/// <summary>
		/// Draws only HeroContainer entries from pool 0 and returns null when the pool is empty.
		/// Reused heads are un-greyed and lose their click listener.
		/// </summary>
		protected virtual GameObject transToGameobject(System.Object obj, Queue<GameObject>[] caches, out int cacheIdx)
		{
			cacheIdx = 0;
			if (obj is HeroContainer)
			{
				cacheIdx = 0;
				Queue<GameObject> cache = caches[0];
				if(cache.Count > 0)
				{
					GameObject item = cache.Dequeue();
					HeroContainer hero = (HeroContainer)obj;
					item.GetComponent<HeroHeadComponent>().setGrey(false);
					item.GetComponent<HeroHeadComponent>().setHero(hero);
					item.GetComponent<HeroHeadComponent>().setClickListener(null);
					return item;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Closes first, then forwards whatever argument the menu supplied.
		/// </summary>
		private void onConfirmClick(System.Object arg)
		{
			close(null);
			if(confirmCallBack != null)
			{
				confirmCallBack(arg);
			}
		}
		
		protected virtual void initData()
		{
			if (null != menu )
			{
				menu.setResNum(resNum);
				menu.setSellNum(heroSellList.Count);

				initHeroList();
			}
		}
		
		/// <summary>
		/// The list content is set before the list is reparented under the menu's list slot. Its
		/// panel is set 20 above the menu root so it draws on top.
		/// </summary>
		protected void initHeroList()
		{
			if(null != heroMenu && menu != null)
			{
				heroList.setContent(heroSellList);
				heroMenu.transform.parent = menu.listItem.transform;
				heroMenu.transform.localPosition = Vector3.zero;
				UIPanel p = heroMenu.transform.GetComponentInChildren<UIPanel>();
				p.depth = menu.root.depth + 20;
			}
		}
		
		public virtual void openUI(OnEvent confirm,List<HeroContainer> heroSellList,int resNum)
		{
			confirmCallBack = confirm;
			this.heroSellList = heroSellList;
			this.resNum = resNum;

			global::ui.UIManager.getInstance().openUI(new string[]{
				UI_PREFAB,
				HEROITEM_PREFAB
			}, onOpenCompleted, new global::ui.OnInstantiateOver[]{
				onInstantiated,
				onHeroItemInstantiated
			}, anchor, true);
		}
		
		/// <summary>
		/// Defaults are no callback, an empty hero list (so Count still works) and 0. A non-null
		/// third entry must be a boxed int, or the unboxing cast throws.
		/// </summary>
		override public void open(System.Object arg)
		{
			OnEvent confirm =null;
			List<HeroContainer> heroSellList = new List<HeroContainer>();
			int resNum = 0;
			if (arg != null)
			{
				object[] list = (object[])arg;
				if(list[0] != null)
				{
					confirm = (OnEvent)list[0];
				}
				if(list[1] != null)
				{
                    heroSellList = (List<HeroContainer>)list[1];
				}
				if(list[2] != null)
				{
					resNum = (int)list[2];
				}
			}
			openUI(confirm,heroSellList,resNum);
		}
		
		/// <summary>
		/// The hero list is detached from the menu's list slot before both are closed separately.
		/// </summary>
		override public void destory(System.Object arg)
		{
			if(heroMenu != null)
			{
				menu.listItem.transform.DetachChildren();
				heroMenu.close();
			}

			if (menu != null)
			{
				menu.close();
			}

			UnityEngine.Object.Destroy(gameObject);
		}
	}
}
