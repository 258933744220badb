/*
 * Runs an editing screen for a numbered hero formation group. open unpacks its arguments, loads
 * the saved and editable copies through restoreData, and then either opens a full-screen
 * background or reuses one it was given. Once the background is ready, openList opens the
 * formation menu, whose instantiation hook wires every button and builds the hero heads through
 * initData and initGroup. Edits change newFormation and the groupIDs position map.
 * checkFormationSame compares that map and the changeLeader flag against the lastGroupIDs
 * snapshot, which saveAndSendFormation refreshes after it sends the formation.
 */
using UnityEngine;
using System;
using model;
using model.hero;
using System.Collections.Generic;
using utils;
using COTK.IntroImpl;
using CYMEZO.UIData;
using CYMEZO.Game;
using System.Linq;
using DrasaNia.Framework;
using COTK;
using COTK.Game;
using COTK.Helpers;
using COTK.Controllers;

namespace view.ui
{
	public class HeroFormationPanel : NUIManager
	{
		protected const string UI_PREFAB="UIFormationMenu";
		protected const string BG_PREFAB="UIFullBG";
		
		protected UIFormationMenu menu;
		protected HeroHeadPrefab heroList;
		protected UIFullBGMenu bgmenu;
		protected GameObject window;
		protected GameObject windowBG;
		protected GameObject[] heroItems;
		protected GameObject playerHead;
		protected bool initMenu;
		protected bool initHead;
		protected bool initBg;
		/// <summary>
		/// Hero UniqueID mapped to the total slot index it occupies on screen. It is rebuilt by
		/// initGroup and after every drag by onTableChange.
		/// </summary>
		protected bool needInit;
		protected GameObject defaultUI;
		
		protected OnEvent closeCallBack;
		protected OnEvent backCallBack;
		protected OnEvent enterCallBack;
		
		protected GameObject FarmMenuControl;
		private List<int> frontLine = new List<int>();
		
		protected bool first;
		
		protected List<GameObject> heroTable;
		protected Dictionary<Guid,int> groupIDs;
		/// <summary>
		/// Snapshot of the same hero-to-slot map, taken when a group is loaded or saved.
		/// checkFormationSame compares groupIDs against it to detect unsaved moves.
		/// </summary>
		protected Dictionary<Guid,int> lastGroupIDs;
		
		protected PopHeroSetManager popHeroSetMgr;
		protected PopFormationManager popFormationMgr;
		
		/// <summary>
		/// True when the caller supplied the background, in which case destory leaves that
		/// background open.
		/// </summary>
		protected bool isHasBg;
		
		protected List<FormationHero> oldFormation;
		/// <summary>
		/// Editable working copy that is shown on screen; oldFormation is replaced from it only
		/// when the formation is saved.
		/// </summary>
		protected List<FormationHero> newFormation;
		private List<FormationSource> source;
		protected FormationSource fsource;
		
		private bool needUpdate;
		/// <summary>
		/// Set by choosing a leader and checked by checkFormationSame, so a leader change alone
		/// still counts as an unsaved edit.
		/// </summary>
		private bool changeLeader;
		
		/// <summary>
		/// Formation group being edited. A negative value hides the group switcher, and the left
		/// and right buttons cycle it from 1 up to the player's allowed maximum.
		/// </summary>
		private int groupID;
		protected PopSubInfoManager subManager;
		/// <summary>
		/// Ring effects added to hero heads while a chain description is shown; clearChainEfx
		/// destroys them.
		/// </summary>
		private List<GameObject> chainEfx = new List<GameObject>();
		private void Update()
		{}
		
		private void onOpenCompleted(GameObject go)
		{
			// The introduction step only advances when at least one formation source is defined.
			if( UIDataManager.getInstance().getFormationSourceList().Count >0 )
				GameManager.getInstance().introductionManager.UpdateIntro(IntroductionConstants.ON_OPENFORMATION);
		}
		
		private void onOpenBGCompleted(GameObject go)
		{
		}
		
		private void onInstantiated(GameObject window)
		{
			this.window = window;			
			if(this.window != null )
			{
				this.menu = this.window.GetComponent<UIFormationMenu> ();
				this.menu.registEmptyClick(onEmptyClick);
				this.menu.registGoClick(onGoClick);
				this.menu.registCancelClick(onAllCancelClick);
				this.menu.registFormationClick(onFormationSelectClick);
				this.menu.registAutoClick(onAutoClick);
				this.menu.registBackClick(closeUI);
				this.menu.registLeftClick(onChangeLeftClick);
				this.menu.registRightClick(onChangeRightClick);
				this.menu.updateGridLeader(-1);
				this.menu.setTechDesc(string.Empty);
				this.menu.setTechName(string.Empty);
				
				this.menu.registFormationInfoClick(onFormationInfoClick);
				this.menu.registChainInfoClick(onChainInfoClick);
				this.menu.registFormationInfoRelease(onFormationInfoRelease);
				this.menu.registChainInfoRelease(onChainInfoRelease);
				
				this.initMenu = true;
				
				// A negative group ID hides the controls for switching groups.
				if( groupID < 0 )
					NGUItools.ShowGameObject(menu.rootChangeGroup, false, 0.0f);
				else
					NGUItools.ShowGameObject(menu.rootChangeGroup, true, 0.0f);
			
				// The head cache must be taken before initData, because initGroup draws every hero
				// head from it.
				this.heroList = this.menu.getHeroCache().GetComponent<HeroHeadPrefab>();
				initData();
			}
		}
		
		private void onBgInstantiated(GameObject windowBG)
		{	
			this.windowBG = windowBG;
			if(windowBG != null )
			{
				UIRefrence tmpRes = windowBG.GetComponent<UIRefrence>();
				this.initBg = true;
				// While this panel is up, the main camera is paused and the main menu bars are
				// hidden; destory restores all three.
				GameManager.getInstance().pauseMainCamera();
				UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
				UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(false);
				
				UIFullBGMenu tmenu = windowBG.GetComponent<UIFullBGMenu>();
				tmenu.setBGAtlas(2);
				// openList is scheduled through MonoBehaviour.Invoke with zero delay instead of
				// being called inline.
				Invoke("openList",0f);
			}
		}
		
		public override void open(object arg)
		{
			GameObject tmpwindowBG = null;
			OnEvent eCallBack=null;
			OnEvent cCallBack=null;
			this.isHasBg = false;
			if (arg != null)
			{
				// Expects an array of at least five entries: enter callback, background object,
				// needUpdate flag, group ID and close callback. A null entry keeps the default or
				// the field's previous value.
				object[] objs = (object[])arg;
				if( objs[0] != null )
					eCallBack = (OnEvent)objs[0];
				if( objs[1] != null )
					tmpwindowBG = (GameObject)objs[1];
				if( objs[2] != null )
					needUpdate = (bool)objs[2];
				if( objs[3] != null )
					groupID = (int)objs[3];
				if( objs[4] != null )
					cCallBack = (OnEvent)objs[4];
			}
			
			enterCallBack = eCallBack;
			closeCallBack = cCallBack;
			// Any positive group ID passed in is replaced by the player's current formation ID, so
			// the caller's exact number only matters when it is zero or negative.
			if ( this.groupID >0 )
				this.groupID = LocalCache.Gamer.CurrentFormationID;
			this.restoreData();
			if( tmpwindowBG == null )
			{
				global::ui.UIManager.getInstance().openUI(new string[]{BG_PREFAB},new global::ui.OnOpenComplete(onOpenBGCompleted),new global::ui.OnInstantiateOver[]{new global::ui.OnInstantiateOver(onBgInstantiated)},anchor,true);
			}
			else
			{
				this.isHasBg = true;
				this.windowBG = tmpwindowBG;
				// A supplied background skips loading BG_PREFAB and goes straight through reopen
				// to the same setup that onBgInstantiated performs.
				reopen(null);
			}
		}
		
		private void openList()
		{
			global::ui.UIManager.getInstance().openUI(new string[]{UI_PREFAB},new global::ui.OnOpenComplete(onOpenCompleted),new global::ui.OnInstantiateOver[]{new global::ui.OnInstantiateOver(onInstantiated)},anchor,true);
		}
		
		public override void destory(object arg)
		{
			closeMenu();
			// The background is closed only if this panel opened it itself.
			if( !isHasBg && this.windowBG != null)
			{
				UIFullBGMenu bgmenu = windowBG.GetComponent<UIFullBGMenu>();
				bgmenu.close();
			}
			GameManager.getInstance().restoreMainCamera();
			UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(true);
			UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(true);
			if( this.closeCallBack != null )
				closeCallBack(null);
			GameObject.Destroy(gameObject);
		}
		
		public override void reopen(object arg)
		{
			if( this.windowBG != null )
			{
				// Heroes the player no longer owns are removed from the working formation before
				// the menu is rebuilt.
				this.selfCheckValid();
				onBgInstantiated(this.windowBG);
			}
		}
		
		public override void hide(object arg)
		{
			// Hiding tears down the menu and popups but keeps the background, the camera pause and
			// the callbacks; reopen rebuilds from the background.
			closeMenu();
			return;
		}
		
		private void closeMenu()
		{
			this.initMenu = false;
			this.initHead = false;
			this.first = false;
			FreeHeroTable();
			clearChainEfx();
			if( subManager != null)
				subManager.close(null);
			if( menu != null )
				menu.close();
			if( popHeroSetMgr != null )
				popHeroSetMgr.close(null);
			if( popFormationMgr != null )
				popFormationMgr.close(null);
			
			if(windowBG != null )
			{
				UIFullBGMenu bgmenu = windowBG.GetComponent<UIFullBGMenu>();
				// Resets the shared background to atlas 0, undoing the atlas 2 that
				// onBgInstantiated set.
				bgmenu.setBGAtlas(0);
			}
			
		}
		
		protected void closeUI(object arg)
		{
			// When the formation changed, close is deferred: the save prompt calls closeWindow
			// whichever answer is chosen.
			if( checkFormationSame(closeWindow) )
				close(null);
		}
		
		protected void closeWindow(object[] args)
		{
			close(null);
		}
		
		protected void restoreData()
		{
			oldFormation = UIDataManager.getInstance().getFormation(groupID);
			
			source = SourceCache<FormationSource>.GetSourceList().ToList();
			lastGroupIDs = new Dictionary<Guid, int>();
			
			// With ShowNoneFormation set, the panel starts from an empty formation under a blank
			// source with FormationID 0, and the snapshot stays empty.
			bool fshow = VarHolder.ShowNoneFormation;
			if( fshow )
			{
				fsource = new FormationSource();

				fsource.FormationID = 0;
				fsource.Description = TxtConstants.TXT_NULL;
				fsource.Name = TxtConstants.TXT_NULL;
				newFormation = new List<FormationHero>();
			}
			else
			{
				fsource = source.Find((f)=>{return f.FormationID==HeroHelper.GetFormationID(LocalCache.Gamer,groupID);});				
			    // The positions loaded here fill lastGroupIDs, so an untouched formation later
			    // compares equal to groupIDs.
			    newFormation =  SerializationHelper.DeepClone(oldFormation);
				if(newFormation != null)
				{
					for(int i=0; i<newFormation.Count; i++)
					{
						FormationHero tmpfhero = newFormation[i];
						model.hero.HeroContainer tmpcon = HeroHelper.FormationGetHero(LocalCache.Gamer,tmpfhero.LineIndex,tmpfhero.Column,groupID);
						// Only the first position seen for each hero is recorded.
						if( !lastGroupIDs.ContainsKey(tmpcon.Hero.UniqueID))
						{
							int srci = HeroUtils.getFormTotalIndex(tmpfhero.LineIndex,tmpfhero.Column);
							lastGroupIDs.Add(tmpcon.Hero.UniqueID, srci);
						}
					}
				}
			}			
		}
		
		private void selfCheckValid()
		{
			if ( this.newFormation != null )
			{
				// Stale entries are collected first and removed afterwards, so removals do not
				// shift indices while the indexed loop is still running.
				List<FormationHero> tmpliset = new List<FormationHero>();
				for(int i=0; i<this.newFormation.Count;i++)
				{
					FormationHero hero = newFormation[i];
					HeroContainer con = HeroHelper.GetHero(LocalCache.Gamer,hero.HeroUniqueID);
					if( con == null )
					{
						tmpliset.Add(hero);
					}
				}
				
				foreach( FormationHero hero in tmpliset )
				{
					this.newFormation.Remove(hero);
				}
			}
		}
		
		protected void initData()
		{
			if( this.menu != null )
			{
				this.initGroup(true);
				this.menu.setGroupName(string.Empty+this.groupID);
			}
		}
		
		private void FreeHeroTable()
		{
			heroList.freeAll();
		}
		
		protected void initGroup(bool needShow)
		{
			// All heads go back to the cache and both the table and the position map are
			// recreated, so each call fully redraws the group.
			FreeHeroTable();
			this.heroTable = new List<GameObject>();
			this.groupIDs = new Dictionary<Guid,int>();
			this.menu.updateGridLeader(-1);
			if( this.newFormation != null )
			{
				List<HeroContainer> tmplist = new List<HeroContainer>();
				bool ileader = false;
				for(int i=0; i<this.newFormation.Count; i++)
				{
					FormationHero fhero = this.newFormation[i];
					HeroContainer con = HeroHelper.GetHero(LocalCache.Gamer,fhero.HeroUniqueID);
					if( con != null )
					{
						// needShow selects whether each head fades in; initData passes true, and
						// the edit actions that redraw pass false.
						GameObject go = this.initHeroTableItem(con,needShow);
						if( go != null )
						{
							this.heroTable.Add(go);
							if( !this.groupIDs.ContainsKey(con.Hero.UniqueID))
							{	
								int srci = HeroUtils.getFormTotalIndex(fhero.LineIndex,fhero.Column);
								this.groupIDs.Add(con.Hero.UniqueID, srci);
							}	
							go.name = "formation"+HeroUtils.getFormTableIndex(fhero.LineIndex,fhero.Column);
						}
						if( fhero.IsLeader )
						{
							ileader = true;
							this.setHeroLeader(con, HeroUtils.getFormTotalIndex(fhero.LineIndex,fhero.Column));
						}
						tmplist.Add(con);
					}
				}
				// When no entry is flagged as leader, the first entry in newFormation is made
				// leader, both in the data and on the grid.
				if( !ileader && newFormation.Count > 0)
				{
					FormationHero fhero = newFormation[0];
					fhero.IsLeader = true;
					HeroContainer tmpcon = HeroHelper.GetHero(LocalCache.Gamer,fhero.HeroUniqueID);
					setHeroLeader(tmpcon, HeroUtils.getFormTotalIndex(fhero.LineIndex,fhero.Column));
				}
				// Power is computed only from heroes that still resolve to containers.
				int power = Calculator.calculatorFormationPower(tmplist);
				menu.setFormationPower(power);
				
				if( fsource != null )
				{
					this.menu.setFormationName(fsource.Name);
					string tmpsrc = string.Empty;
					// Builds one character per slot 0 to 8: o for a slot in the source's SlotList,
					// x otherwise. For example, SlotList {0,4,8} gives oxxxoxxxo.
					for(int i=0;i<9;i++)
					{
						if( fsource.SlotList.Contains(i))
						{
							tmpsrc+="o";
						}
						else
						{
							tmpsrc+="x";
						}
					}
					this.menu.setFormationGrid(tmpsrc);
					this.menu.setFormationBuffer(fsource.Description);
					menu.updateGridLock(fsource.SlotList);
				}
				else
				{
					this.menu.setFormationName(string.Empty);
					
					this.menu.setFormationGrid(string.Empty);
				}
				List<int> heroids = getHeroListByFormation(newFormation);
				// Chains are looked up from the hero type IDs of the heroes present, not from
				// their unique IDs.
				List<BuffSource> chains = ChainHelper.GetTriggeredChain(heroids);
				menu.updateChainList(chains);
			}
			
			if( this.menu!=null )
				this.menu.updateGroup(this.heroTable, this.groupIDs, onTableChange);
		}
		
		private List<int> getHeroListByFormation(List<FormationHero> formation)
		{
			List<int> list = new List<int>();
			foreach(FormationHero h in formation)
			{
				// Entries whose hero no longer exists are skipped.
				HeroContainer hcon = HeroHelper.GetHero(LocalCache.Gamer,h.HeroUniqueID);
				if( hcon != null)
				{
					list.Add(hcon.Hero.HeroID);
				}
			}
			
			return list;
		}
		
		protected virtual GameObject initHeroTableItem(HeroContainer hcon, bool needShow)
		{
			// Each head is wrapped in a new widget object that carries the alpha tween, so the
			// fade applies to the whole head.
			GameObject retGo = new GameObject();
			retGo.AddComponent<UIWidget>();
			
			
			TweenAlpha tvf = retGo.AddComponent<TweenAlpha>();
			if( needShow )
			{
				tvf.from = 0;
				tvf.to = 1;
			}
			else
			{
				// Without needShow the tween runs from 1 to 1, so the head appears at full opacity
				// with no visible fade.
				tvf.from = 1;
				tvf.to = 1;
			}
				
			tvf.duration = 0.5f;
			// The tween is reset and disabled so it only runs when Play is called below.
			tvf.ResetToBeginning();
			tvf.enabled = false;
			
			GameObject go = heroList.getCacheObj(0);
			if( go != null )
			{
				HeroHeadComponent hhc = go.GetComponent<HeroHeadComponent>();
				hhc.setHero(hcon);
				
				hhc.nameInfo.GetComponent<UILabel>().text = hcon.Hero.Data.Name;
				hhc.setClickListener(onHeroClick);
			}
			
			go.transform.parent = retGo.transform;			
			// The head is placed slightly offset inside its wrapper and at unit scale.
			go.transform.localPosition = new Vector3(2,0,0);
			go.transform.localScale = Vector3.one;
			
			if( needShow )				
				tvf.Play();
			return retGo;
		}
		
		protected void onTableChange(object arg)
		{
			// Rebuilds the position map from where each head now sits, using the index of the
			// container that owns its drag item.
			this.groupIDs.Clear();
			int tlen = heroTable.Count;
			for(int i=0;i<tlen;++i)
			{
				global::ui.UIFormationDragItem tmpfdi = heroTable[i].GetComponentInChildren<global::ui.UIFormationDragItem>();
				HeroHeadComponent hhc = heroTable[i].GetComponentInChildren<HeroHeadComponent>();
				int srci = tmpfdi.ownerContainer.index;
				this.groupIDs.Add(hhc.getHero().Hero.UniqueID, srci);
				//更新newFormation
				for(int j=0;j<newFormation.Count;j++)
				{
					FormationHero fhero = newFormation[j];
					if( fhero.HeroUniqueID == hhc.getHero().Hero.UniqueID )
					{
						// The total slot index is split back into line and column, and the object
						// is renamed to match its new cell.
						fhero.LineIndex = HeroUtils.getFormWayType(srci);
						fhero.Column = HeroUtils.getFormIndex(srci);
						heroTable[i].name = "formation"+HeroUtils.getFormTableIndex(fhero.LineIndex,fhero.Column);
						if( fhero.IsLeader )
						{
							// The leader highlight follows the leader to its new cell.
							setHeroLeader(hhc.getHero(), HeroUtils.getFormTotalIndex(fhero.LineIndex,fhero.Column));
						}
						break;
					}
				}
			}
		}
		
		protected virtual void onChangeHeroClick(object arg)
		{
			HeroContainer hcon = (HeroContainer)arg;
			int srcIndex = 0;
			// Uses the slot of the last matching head; if none matches, slot 0 is used.
			for( int i = 0; i< this.heroTable.Count; i++ )
			{
				HeroHeadComponent hhc = heroTable[i].GetComponentInChildren<HeroHeadComponent>();
				if( hhc.getHero() == hcon )
				{
					global::ui.UIFormationDragItem tmpfdi = heroTable[i].GetComponentInChildren<global::ui.UIFormationDragItem>();
					srcIndex = tmpfdi.ownerContainer.index;
				}
			}
			
			UIFullBGMenu tmenu = windowBG.GetComponent<UIFullBGMenu>();
			// The background's back and close handlers are cleared before the hero list window is
			// pushed.
			tmenu.registBackClick(null);
			tmenu.registCloseClick(null);
			
			// The hero list receives the target line, the target column, the live newFormation
			// list and the background.
			object[] para = new object[]{HeroUtils.getFormWayType(srcIndex),HeroUtils.getFormIndex(srcIndex),this.newFormation,this.windowBG};
			MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroFormationListControl",para);
		}
		
		protected virtual void onEmptyClick(object arg)
		{
			if( this.oldFormation == null )
				return;
            
			// arg is a slot index given as a string. An occupied slot opens the hero popup, and an
			// empty one opens the hero list for that slot.
			int tindex = int.Parse((string)arg);
			if( this.groupIDs.ContainsValue(tindex) )
			{
				// Starts from a fresh Guid and takes the first key whose slot equals the clicked
				// index.
				Guid guid = Guid.NewGuid();
				foreach(Guid ag in this.groupIDs.Keys)
				{
					int gindex = this.groupIDs[ag];
					if( gindex == tindex )
					{
						guid = ag;
						break;
					}
				}
				HeroContainer hc = HeroHelper.GetHero(LocalCache.Gamer,guid);
				if( hc != null )
				    this.onHeroClick(hc);
			}
			else
			{
				int tmplist = HeroUtils.getFormIndex(tindex);
				int type = HeroUtils.getFormWayType(tindex);
				UIFullBGMenu tmenu = windowBG.GetComponent<UIFullBGMenu>();
				tmenu.registBackClick(null);
				tmenu.registCloseClick(null);
				
				object[] para = new object[]{type,tmplist,this.newFormation,this.windowBG};
				MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroFormationListControl",para);
			}
		}
		
		protected int getContainerID(HeroContainer hero)
		{
			int tlen = this.heroTable.Count;
			for(int i=0; i<tlen;++i)
			{
				HeroHeadComponent hhc = heroTable[i].GetComponentInChildren<HeroHeadComponent>();
				HeroContainer hcon = hhc.getHero();
				if( hcon == hero)
				{
					return this.groupIDs[hcon.Hero.UniqueID];
				}
			}
			// Returns 0 when the hero is not in the table, which is also the index of the first
			// slot.
			return 0;
		}
		
		protected void onHeroClick(object arg)
		{
			HeroContainer hcon = (HeroContainer)arg;
			Vector3 pos = Vector3.zero;
			if( this.menu!=null )
			{
				int index = getContainerID(hcon);
				// The popup is anchored to the row position: slot index divided by 3, so slot 7
				// uses row 2.
				GameObject go = this.menu.getPopPos(index / 3);
				
				pos = go.transform.position;
			}
			// The popup gets three callbacks: set as leader, onCancelHeroClick (which opens the
			// hero info window), and change hero.
			object[] para = new object[]{new OnEvent(onSetHeroClick),new OnEvent(onCancelHeroClick),new OnEvent(onChangeHeroClick),pos,hcon};
			popHeroSetMgr = (PopHeroSetManager)MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopHeroSetControl",para,false,false);
		}
		
		protected virtual void onCancelHeroClick(object arg)
		{
			if( arg != null )
			{
				HeroContainer hcon = (HeroContainer)arg;
				
				List<object> para = new List<object>();
				para.Add(hcon);
				para.Add(this.windowBG);
				para.Add(null);
				para.Add(false);
				MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroInfoControl",para);
			}
		}
		
		private void setHeroLeader(HeroContainer hero,int index)
		{
			List<MobSkill> list = CYMEZO.Game.HeroHelper.GetSkillList(hero.Hero);
			string techName = string.Empty;
			string techDesc = LanguageCache.Get("TXT_NOAURA");
			// The first aura skill found supplies the leader name and description. Without one,
			// the name stays empty and the no-aura text is shown.
			for (int i = 0; i < list.Count; i++)
			{
				SkillSource skill = SourceCache<SkillSource>.GetSource(list[i].SkillID);
				if (skill.IsAura)
				{
					techName = skill.Name;
					techDesc = skill.Description;
					break;
				}
			}
			menu.setTechDesc(LeaderSkillDescHelper.getLongDesc(techDesc));
			menu.setTechName(techName);
			menu.updateGridLeader(index);
		}
		
		protected void onSetHeroClick(object arg)
		{
			if( this.menu!=null && arg != null)
			{
				this.changeLeader = true;
				HeroContainer hcon = (HeroContainer)arg;
				// The chosen hero is flagged as leader and every other entry is unflagged.
				for(int i=0;i<this.newFormation.Count;i++)
				{
					FormationHero fhero = this.newFormation[i];
					if( fhero.HeroUniqueID.Equals(hcon.Hero.UniqueID) )
					{
						fhero.IsLeader = true;
						setHeroLeader(hcon,HeroUtils.getFormTotalIndex(fhero.LineIndex,fhero.Column));
					}
					else
					{
						fhero.IsLeader = false;
					}
				}
			}
		}
	
		protected void onGoClick(object arg)
		{
			if( this.newFormation.Count <=0 )
			{
				MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION,LanguageCache.Get("TXT_FORMATION_EMPTY"),TxtConstants.TXT_YES,TxtConstants.TXT_NO,null,null,null,1,null,null);
			}
			else
			{
				// A positive group ID becomes the player's current formation before the formation
				// is saved.
				if ( this.groupID >0 )
					LocalCache.Gamer.CurrentFormationID = this.groupID;
				this.saveAndSendFormation(this.needUpdate);
				// With an enter callback, the panel stays open and the callback receives the
				// background and the group ID; otherwise the panel closes.
				if( this.enterCallBack != null )
				{
					List<object> data = new List<object>();
					data.Add(windowBG);
					data.Add(groupID);
					this.enterCallBack(data);
				}
				else
					this.close(null);
			}
		}
		
		protected void onAllCancelClick(object arg)
		{	
			// Removes every hero from the working formation and redraws it without a fade.
			this.newFormation.Clear();
			this.initGroup(false);
		}
		
		private void UpdateFrontLine()
		{
			if ( fsource == null )
			{
				return;
			}
			
			frontLine.Clear();
			// For each row (slot divided by 3), keeps the smallest slot index in the source's
			// SlotList. For example, slots {1,2,4,6,7} give rows 0→1, 1→4 and 2→6, so the front
			// line is {1,4,6}.
			Dictionary<int, int> lineOneColume = new Dictionary<int, int>();
			List<int> slotlist = fsource.SlotList;
			foreach (int loc in slotlist)
			{
				int line = loc / 3;
				if (lineOneColume.ContainsKey(line))
				{
					if (lineOneColume[line] > loc)
					{
						lineOneColume[line] = loc;
					}
				}
				else
				{
					lineOneColume.Add(line, loc);
				}
			}
			foreach (int line in lineOneColume.Keys)
			{
				// frontLine is only used through Contains, so the order in which the dictionary is
				// enumerated does not matter.
				frontLine.Add(lineOneColume[line]);
			}
		}
		
		protected virtual List<HeroContainer> getAutoList()
		{
			// Heroes come back in the order given by GetHerosByPower; subclasses can supply a
			// different candidate list.
			List<HeroContainer> autoList = HeroHelper.GetHerosByPower(LocalCache.Gamer,false);
			return autoList;
		}
		
		protected void onAutoClick(object arg)
		{
			List<HeroContainer> autoList = getAutoList();
			if (autoList == null || autoList.Count == 0) return;
			if( this.oldFormation == null )
				return;
			if (fsource == null)
			{
				// Falls back to the first defined formation source when none is selected.
				fsource = source[0];
			}
			
			//清空阵型
			newFormation.Clear();
			
			UpdateFrontLine();//设定阵线
			
			// Front-line slots come first and the remaining slots follow, each group in SlotList
			// order.
			List<int> form = new List<int>();
			fsource.SlotList.ForEach(delegate(int f)
			{
				if (frontLine.Contains(f))
				{
					form.Add(f);
				}
			});
			fsource.SlotList.ForEach(delegate(int f)
			{
				if (!frontLine.Contains(f))
				{
					form.Add(f);
				}
			});
			int j = 0;
			// Filling is greedy: a front slot takes the first melee hero left in the list and a
			// back slot the first ranged one, falling back to the first hero left. It stops when
			// the heroes run out or the formation capacity is reached.
			while ((autoList.Count > 0) && (form.Count>0))
			{
				HeroContainer hero = null;
				if (frontLine.Contains(form[j]))
				{
					hero = autoList.Find((h) => { return (!h.Hero.Mob.IsRange); });//自动优先选择近攻远卡
				}
				else
				{
					hero = autoList.Find((h) => { return (h.Hero.Mob.IsRange); });//自动优先选择远攻远卡
				}
				if (hero == null) 
					hero = autoList[0];
				autoList.Remove(hero);
				
				int position_Column = HeroUtils.getFormIndex(form[j]);
				int position_LineIndex = HeroUtils.getFormWayType(form[j]);
				FormationHero sendHeroPosition = new FormationHero();
				sendHeroPosition.LineIndex = position_LineIndex;
				sendHeroPosition.Column = position_Column;
				sendHeroPosition.HeroUniqueID = hero.Hero.UniqueID;
				newFormation.Add(sendHeroPosition);
				if (newFormation.Count >= HeroHelper.GetFormationCapacity(LocalCache.Gamer))
				{
					break;
				}
				j++;
			}	
				
			// No leader is set here, so initGroup makes the first placed hero leader.
			initGroup(false);
		}
		
		protected void onChainInfoClick(object arg)
		{
			if( arg != null )
			{
				// arg is a chain index given as a string. It is checked against the chains
				// recomputed from the current heroes, and an index past the end does nothing.
				int index = int.Parse((string)arg);
				List<int> heroids = getHeroListByFormation(newFormation);
				List<BuffSource> chains = ChainHelper.GetTriggeredChain(heroids);
				if (index >= chains.Count) return;
				BuffSource src = chains[index];
				// A chain popup opens only while subManager is null.
				if( subManager == null)
				{
					int type = ChainHelper.GetChainType(src);
					string title = TxtConstants.TXT_CHAIN_TYPE_INFO[type];
					string export = ChainHelper.GetChainString(src);
					GameObject obj = menu.rootChain.transform.GetChild(index).gameObject;
					subManager = UIDataManager.getInstance().getMainMenu().openSubInfo(title,export,obj);
					
					//标记哪些 hero上存在
					for(int i=0; i<heroTable.Count; i++)
					{
						HeroHeadComponent hhc = heroTable[i].GetComponentInChildren<HeroHeadComponent>();
						HeroContainer hcon = hhc.getHero();
						List<BuffSource> buffs= ChainHelper.GetChain(hcon.Hero.HeroID);
						// Each hero whose own chain list contains this buff gets a hint ring
						// parented to its head.
						if( buffs.Find((b)=>{return b.BuffID == src.BuffID;}) != null )
						{							
							
							GameObject go = Instantiate(Resources.Load("prefabs/chainHintRing")) as GameObject;
							go.transform.parent = hhc.gameObject.transform;
							go.transform.localPosition = Vector3.zero;
							go.transform.localScale = Vector3.one;
							
							chainEfx.Add(go);
							
						}
					}
				}
			}
		}
		
		private void clearChainEfx()
		{
			foreach( GameObject go in chainEfx )
			{
				GameObject.Destroy(go);
			}
		}
		
		protected void onChainInfoRelease(object arg)
		{
			// The popup closes and the rings are destroyed when the chain button is released.
			if( subManager != null)
			{
				subManager.close(null);
			}
			clearChainEfx();
		}
		
		protected void onFormationInfoClick(object arg)
		{
			if( fsource != null)
			{
				if( subManager == null )
				{
					subManager = UIDataManager.getInstance().getMainMenu().openSubInfo(fsource.Name,fsource.Description,menu.btnFormationInfo);
				}
			}
			// Opening formation info also removes any chain rings still showing.
			clearChainEfx();
		}
		
		protected void onFormationInfoRelease(object arg)
		{
			if( fsource != null)
			{
				if( subManager != null )
				{
					subManager.close(null);
				}
			}
		}
		
		protected void onFormationSelectClick(object arg)
		{
			List<object> data = new List<object>();
 			data.Add(new OnEvent(onSetFormationClick));
			data.Add(new OnEvent(OnPopFormationClose));
			// The formation picker returns the chosen formation's name through
			// onSetFormationClick; its close handler does nothing.
			popFormationMgr = (PopFormationManager)MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopFormationControl", data,false,false);
		}


		private void OnPopFormationClose(object arg)
		{
		}
		
		protected void onSetFormationClick(object arg)
		{
			if(arg != null && this.menu!=null)
		    {
				string indexStr = (string)arg;
				if(this.source != null)
				{
					// The new source is matched by name, not by ID.
					fsource = source.Find((s)=> { return s.Name.Equals(indexStr);});
					UpdateFrontLine();//设定阵线
					
					//玩家排兵布阵
					List<FormationHero> allFormationHero = newFormation.ToList();
					
					List<int> form = new List<int>();
					fsource.SlotList.ForEach(delegate(int f){
						if (frontLine.Contains(f))
						{
							form.Add(f);
						}
					});
					fsource.SlotList.ForEach(delegate(int f){
						if (!frontLine.Contains(f))
						{
							form.Add(f);
						}
					});
					// Existing heroes are moved into the new slots with the same melee-front,
					// ranged-back preference as onAutoClick. Heroes beyond the slot count keep
					// their old line and column.
					for(int i = 0;i<form.Count;i++) 
					{
						if (allFormationHero.Count > 0)
						{
							int loc = form[i];
							FormationHero selHero = null;
							if (frontLine.Contains(loc))
							{
								selHero = allFormationHero.Find((h) => { return (!HeroHelper.GetHero(LocalCache.Gamer,h.HeroUniqueID).Hero.Mob.IsRange); });//优先选择近攻远卡
							}
							else
							{
								selHero = allFormationHero.Find((h)  => { return (HeroHelper.GetHero(LocalCache.Gamer,h.HeroUniqueID).Hero.Mob.IsRange); });//优先选择远攻远卡							
							}
							if (selHero == null)
								selHero = allFormationHero[0];
							allFormationHero.Remove(selHero);
							int position_Column = HeroUtils.getFormIndex(loc);
							int position_LineIndex = HeroUtils.getFormWayType(loc);
							selHero.LineIndex = position_LineIndex;
							selHero.Column = position_Column;
						}
					}
					initGroup(false);
				}
				
			}
		}
		
		protected bool checkFormationSame(msgBoxDelegate onClose)
		{
			bool same = true;
			// The formation counts as changed if the map sizes differ, if any hero is missing from
			// the snapshot, or if any hero's slot differs; a leader change also counts.
			if( this.groupIDs.Count != this.lastGroupIDs.Count )
			{
				same = false;
			}
			else
			{
				foreach(Guid guid in this.groupIDs.Keys)
				{
					if( !this.lastGroupIDs.ContainsKey(guid))
					{
						same = false;
						break;
					}
					else if( lastGroupIDs[guid] != groupIDs[guid])
					{
						same = false;
						break;
					}
				}
			}
			if( changeLeader )
			{
				same = false;
			}
			if( !same )
			{
				// The prompt passes saveFormation plus the caller's onClose, and the caller
				// continues its action only when this method returns true.
				MessageBoxManager.getInstance().Choose(TxtConstants.TXT_SAVE_FORMATION,TxtConstants.TXT_MES_SAVE_FORMATION,TxtConstants.TXT_YES,TxtConstants.TXT_NO,this.saveFormation,null,null,0,onClose,onClose);
			}
			return same;
		}
		
		public void saveFormation(object[] args)
		{
			if( this.newFormation.Count <=0 )
			{
				// An empty formation is never saved; an attention message is shown instead.
				MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION,LanguageCache.Get("TXT_FORMATION_EMPTY"),TxtConstants.TXT_YES,TxtConstants.TXT_NO,null,null,null,1,null,null);
			}
			else
			{	
				this.saveAndSendFormation(true);
			}
		}
		
		protected void saveAndSendFormation(bool isUpdate)
		{
			if( this.oldFormation == null )
				return;
			string str = string.Empty;
			int count = heroTable.Count;
			for(int i=0; i< count; i++)
			{
				HeroHeadComponent hhc = heroTable[i].GetComponentInChildren<HeroHeadComponent>();
				HeroContainer hcon = hhc.getHero();
				int idx = this.groupIDs[hcon.Hero.UniqueID];
				if( str.Equals(string.Empty) )
				{
					str+= idx+"-"+hcon.Hero.UniqueID;
				}
				else
				{
					str+= ","+idx+"-"+hcon.Hero.UniqueID;
				}
			}
			// oldFormation becomes a new list that holds the same FormationHero objects as
			// newFormation.
			this.oldFormation =new List<FormationHero>(this.newFormation);
			this.sendFormationMsg();
			// The snapshot is refreshed so that later comparisons start from the saved positions.
			this.lastGroupIDs.Clear();
			foreach(Guid guid in this.groupIDs.Keys)
			{
				this.lastGroupIDs.Add(guid, groupIDs[guid]);
			}
			if( isUpdate )
			{
				GameEvent evt = new GameEvent();
				evt.addArgs(1);
				// Listeners get a FormationUpdate event with argument 1 only when isUpdate is
				// true.
				ClientNotifier.Instance().NotifyAll(NotifyType.FormationUpdate, evt);
			}
		}
		
		protected virtual void sendFormationMsg()
		{
			if( this.oldFormation == null )
				return;
			List<FormationHero> herolist = this.oldFormation;
			// Sends the selected source's FormationID together with the saved heroes and the group
			// ID.
			if( herolist != null)
				DataSender.SaveFormation(this.fsource.FormationID,this.oldFormation,this.groupID);
		}
		
		private void onChangeLeftClick(object arg)
		{
			// A null or true arg checks for unsaved edits first; false skips the check when the
			// move comes back from the save prompt.
			bool needchk = true;
			if( arg != null )
				needchk =(bool) arg;
			if(needchk && !checkFormationSame(LeftMoveCallBack))
				return;
			// Moves to the previous group, wrapping from 1 to the maximum allowed by player level
			// and VIP level; for example, 1 becomes 5 when the maximum is 5.
			if( this.groupID > 1)
				this.groupID--;
			else
				groupID = Calculation.Instance().GetFormationGroupMaxNumber(LocalCache.Gamer.Level, LocalCache.Gamer.VIPLevel);
			
			this.restoreData();
			initData();
		}
		private void LeftMoveCallBack(object[] args)
		{
			// Runs after either answer of the save prompt, repeating the move without a second
			// check.
			this.onChangeLeftClick(false);
		}
		
		private void onChangeRightClick(object arg)
		{
			bool needchk = true;
			if( arg != null )
				needchk =(bool) arg;
			if(needchk && !checkFormationSame(RightMoveCallBack))
				return;
			
			// Moves to the next group, wrapping from the maximum back to 1.
			if( this.groupID < Calculation.Instance().GetFormationGroupMaxNumber(LocalCache.Gamer.Level, LocalCache.Gamer.VIPLevel))
				this.groupID++;
			else
				this.groupID = 1;
			
			this.restoreData();
			initData();
		}
		private void RightMoveCallBack(object[] args)
		{
			this.onChangeRightClick(false);
		}
	}
}
