/*
 * Holds client-wide UI state in one lazily created shared instance: configuration and hero data,
 * the farm main menu, the last redirection, and flags and timestamps that screens read and set
 * between visits. Most members are plain getters and setters; the logic lies in the hourly
 * rank-refresh timer, the arena rival picker, anchor camera repair and logout. ResetArenaList and
 * getRivalList share arenaList, which each getRivalList call shrinks and which is rebuilt once it
 * is empty. LogOut resets the flags it owns, clears session data and returns the client to the
 * login scene.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using model;
using model.hero;
using utils;

using COTK.Game;
using COTK.Controllers;
using COTK.Utils;
using COTK;
using CYMEZO.Game;
using CYMEZO.Utils;
using DrasaNia.Framework;
using System.Linq;


namespace CYMEZO.UIData
{
		public class UIDataManager
		{
			private ResourceDataManager resourceManager;
			private model.Configuration config;
			private model.InfoConfiguration infoConfig;
			
			private model.User user;
			private model.hero.HeroDex heroDex;
			private FarmUIManager mainMenu;
			private Redirection dir;	
			private DateTime nextOnlineTime;
			private GameObject uiCamera;
			/// <summary>
			/// MinValue means the timer is not armed yet; isNeedRefreshRank arms it on its first
			/// call.
			/// </summary>
			private DateTime nextRefreshRankTime = DateTime.MinValue;
			private System.Random random = new System.Random();
			private List<int> arenaList = new List<int>();
			private bool needReport = true;
			private bool isFirstInGallery = true;
			private DateTime daliyGachaTime = DateTime.MaxValue;
			private bool isFreeShopCome = false;
			private bool isNeedCheckLevelupUnlock = false;
			private ChatMessage chatMessage = null;

			protected static UIDataManager instance = null;
			
			public UIDataManager()
			{	
				ResetArenaList();
			}

			public void setNeedCheckLevelupUnlock (bool need)
			{
				this.isNeedCheckLevelupUnlock = need;
			}

			public bool checkNeedLevelupUnlock ()
			{
				return isNeedCheckLevelupUnlock;
			}

			public static UIDataManager getInstance()
			{
				if (instance == null)
				{
					instance = new UIDataManager();
				}
				return instance;
			}
			
			public System.Random getRandom()
			{
				return random;
			}

			HeroSortType formationHeroSort = HeroSortType.STARLEVEL;

			public HeroSortType getHeroSort()
			{
				return formationHeroSort;
			}

			public void setHeroSort(HeroSortType sort)
			{
				formationHeroSort = sort;
			}
			
			public bool CheckIsFirstInGallery()
			{
				return isFirstInGallery;
			}
			
			public void SetFirstInGallery(bool isFirstIn)
			{
				isFirstInGallery = isFirstIn;
			}
			
			/// <summary>
			/// The first call only arms the timer one hour past server time and returns false.
			/// After that it returns true once each time the hour has expired, and re-arms. For
			/// example, if armed at 10:00, a call at 10:30 gives false, and one at 11:05 gives true
			/// and moves the next check to 12:05.
			/// </summary>
			public bool isNeedRefreshRank()
			{
				if (nextRefreshRankTime == DateTime.MinValue)
				{
					nextRefreshRankTime = LocalCache.Server.ServerTime.AddSeconds(3600);
					return false;
				}
			
				if (LocalCache.Server.ServerTime.CompareTo(nextRefreshRankTime) > 0)
				{
					nextRefreshRankTime = LocalCache.Server.ServerTime.AddSeconds(3600);
					return true;
				}
				
				return false;
			}
	
			
			public bool isNeedReport()
			{
				return needReport;
			}
			
			public void setNeedReport(bool needReport)
			{
				this.needReport = needReport;
			}

			/// <summary>
			/// Leaves exactly three distinct indices from 0 to 4. The first pass keeps each index
			/// with chance 49 in 100 (rand 51 to 99) until three are kept. The second pass tops up
			/// with the lowest unused indices. Example: if only 3 is kept, the second pass adds 0
			/// and 1.
			/// </summary>
			public void ResetArenaList()
			{
				arenaList.Clear();
				int count = 0;
				// 设置必定被选择位置
				for (int i=0; i<5; i++)
				{
					int rand = random.Next () % 100;
					if (rand > 50)
					{
						arenaList.Add(i);
						count ++;
					}

					if (count >= 3)
					{
						break;
					}
				}
				// 设置随机选择位置
				if (count < 3)
				{	
					int diff = 3 - count;
					for (int i=0; i<5; i++)
					{
						if (! arenaList.Contains (i))
						{
							arenaList.Add(i);
							diff --;
						}
						if (diff <= 0)
						{
							break;
						}
					}
				}
			}

			/// <summary>
			/// Returns at most three non-null targets, sorted by Rank. The last non-null target is
			/// always taken and uses up one arenaList slot: its own index if listed, or else the
			/// first listed one. Targets at the remaining listed indices follow, and any shortfall
			/// is filled with the earliest other non-null targets. Example: arenaList {0,1,2} with
			/// five targets takes index 4, drops 0, then adds 1 and 2. The removal persists into
			/// later calls.
			/// </summary>
			public List<ArenaGamerDisplay> getRivalList(List<ArenaGamerDisplay> targets)
			{
				// Rebuilding an emptied list also keeps RemoveAt(0) below from running on an empty
				// list.
				if (arenaList.Count <= 0)
				{
					ResetArenaList();
				}

				List<ArenaGamerDisplay> rivals = new List<ArenaGamerDisplay>();

				// 设置最低级rival
				for (int i=targets.Count-1; i>=0; i--)
				{
					if (targets[i] != null)
					{
						rivals.Add(targets[i]);
						if (arenaList.Contains(i))
						{
							arenaList.Remove(i);
						}
						else
						{
							arenaList.RemoveAt(0);
						}

						break;
					}
				}

				// 设置指定位置rival
				for (int i=0; i<targets.Count; i++)
				{
					if (targets[i] != null)
					{
						if (arenaList.Contains(i))
						{
							rivals.Add(targets[i]);
						}
					}
				}

				if (rivals.Count < 3)
				{
					int diff = 3 - rivals.Count;
					// 设置随机选择位置
					for (int i=0; i<targets.Count; i++)
					{
						if (targets[i] != null && ! arenaList.Contains(i) && ! rivals.Contains(targets[i]))
						{
							rivals.Add(targets[i]);
							diff --;
						}

						if (diff <= 0)
						{
							break;
						}
					}
				}

				rivals.Sort(new COTK.Utils.SortComparator<ArenaGamerDisplay, int>(q => q.Rank, true));

				return rivals;
			}

			public void setFreeShopComing(bool isFreeShopCome)
			{
				this.isFreeShopCome = isFreeShopCome;
			}

			public bool isFreeShopComing()
			{
				return isFreeShopCome;
			}

			/// <summary>
			/// Gives UIAnchor components under mainRoot the UICamera's Camera when they lack one.
			/// The first anchor stands for all of them: if it already has a camera, nothing is
			/// changed. UICamera is looked up by name once and then cached.
			/// </summary>
			public void checkUICamera(GameObject mainRoot)
			{		
				if (mainRoot == null)
				{
					return;
				}
				
				if (uiCamera == null)
				{
					uiCamera = GameObject.Find("UICamera");			
				}
				
				UIAnchor[] anchors = mainRoot.GetComponentsInChildren<UIAnchor>();
				if (anchors.Length > 0)
				{	
					if (anchors[0].uiCamera != null)
					{
						return;
					}
					else
					{
						foreach (UIAnchor item in anchors)
						{
							item.uiCamera = uiCamera.GetComponent<Camera>();
						}
					}
				}
			}
			
			public void setDaliyGachaTime(DateTime daliyGachaTime)
			{
				this.daliyGachaTime = daliyGachaTime;
			}
			
			public DateTime getDaliyGachaTime()
			{
				return daliyGachaTime;
			}
		
			public void setNextOnlineReward(DateTime nextTime)
			{	
				nextOnlineTime = nextTime;
			}
			
			public DateTime getNextOnlineReward()
			{
				return nextOnlineTime;
			}

			public Redirection getLastPos()
			{
				return dir;
			}
			
			public void setLastPos(Redirection dir)
			{
				this.dir = dir;
			}
			
			public void setMainMenu(FarmUIManager mainMenu)
			{
				this.mainMenu = mainMenu;
			}
			
			public FarmUIManager getMainMenu()
			{
				return mainMenu;
			}

			public void setResourceManager (ResourceDataManager resourceManager)
			{
				this.resourceManager = resourceManager;
			}

			public ResourceDataManager getResourceManager ()
			{
				return this.resourceManager;
			}
			
			public model.InfoConfiguration getInfoConfig()
			{
				return infoConfig;
			}
			
			public void setInfoConfig(model.InfoConfiguration infoConfig) 
			{
				this.infoConfig = infoConfig;				
			}
			
			public model.hero.HeroDex getHeroDex()
			{
				return heroDex;
			}
			
			public void setHeroDex(model.hero.HeroDex heroDex) 
			{
				this.heroDex = heroDex;				
			}
			
			public model.Configuration getConfig()
			{
				return config;
			}
		
			public HeroSource getHeroConfig(int heroID)
			{
				return DrasaNia.Framework.SourceCache<HeroSource>.GetSource(heroID);
			}
			
			public void setConfig(model.Configuration config)
			{
				this.config = config;
			}
		
			public void setFormation(List<FormationHero> formation)
			{
			}
					
			public List<FormationHero> getFormation(int groupID)
			{
				return HeroHelper.GetFormationHeroList(LocalCache.Gamer, groupID);
			}
			
			public List<FormationSource> getFormationSourceList()
			{
				List<FormationSource> formationSourceList = SourceCache<FormationSource>.GetSourceList().ToList();
				// A formation is offered when the gamer's level reaches its RequireLevel; a VIP
				// level at or above FormationUnlockVIPLevel offers all of them.
				formationSourceList = formationSourceList.FindAll(f => f.RequireLevel <= LocalCache.Gamer.Level || LocalCache.Gamer.VIPLevel >= GlobalVar.FormationUnlockVIPLevel).ToList();
				return formationSourceList;
			}
			
			public void cleanUIData()
			{
				this.dir = null;
			}

			public void LogOut()
			{
				//初始化一下各个变量
				isFirstInGallery = true;
				setNeedReport(true);
				setFreeShopComing(false);

				VarHolder.Relogin = true;
				OBRONEX.BundleManager.BundleFileUtils.deleteFile(GameIniter.LOGIN_RECORD);			
				VarHolder.UserToken = string.Empty;
				LocalCache.Gamer = null;

				StatisticTools.Logout();

				// An exception from DataSender.Logout is caught and dropped so the disconnect and
				// scene load below still run.
				try
				{
					DataSender.Logout();
				}
				catch (Exception e)
				{
				}

				VarHolder.UserToken = string.Empty;

				GameManager.getInstance().introductionManager.mainStep = 0;
				CYMEZO.Client.GameClient.Instance().Disconnect();
                CYMEZO.Scene.SceneManager.getInstence().loadScene(CYMEZO.Scene.SceneType.LOGIN);
			}

			public ChatMessage getLastChatMessage()
			{
				return chatMessage;
			}

			/// <summary>
			/// Keeps the newest whisper; with an empty list the previous message stays.
			/// </summary>
			public void updateLastPrivateChat()
			{
				if(LocalCache.WhisperMessageList.Count > 0)
					chatMessage = LocalCache.WhisperMessageList[LocalCache.WhisperMessageList.Count-1];
			}
		}
}
