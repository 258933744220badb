/*
 * Runs a full-screen hero evolution panel. It opens the panel prefab, and a background prefab
 * unless the caller passes one in. It then fills in the material heads, the gold cost, a skill
 * comparison and a 3D model of the chosen hero, and sends the evolve request through DataSender. A
 * confirm or short-evolve click binds to ClientNotifier before sending, so the HeroEvolve
 * notification reaches HeroEvoFinish, which unbinds, empties the panel and plays a reveal
 * animation. Closing that reveal restores the window and calls close, which does nothing until the
 * hero model has finished loading. destory returns pooled heads and restores the main camera and
 * menu bars.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using COTK;
using COTK.Controllers;
using COTK.Helpers;
using COTK.Views;
using model;
using model.hero;
using UnityEngine;
using CYMEZO.Game;
using utils;
using CYMEZO.UIData;
using DrasaNia.Framework;
using FX = ui;

namespace view.ui
{
	public class HeroEvoMenuManager : NUIManager
	{
		protected const string UI_PREFAB = "UIHeroEvoPanel";
		protected const string BG_PREFAB = "UIFullBG";

		/// <summary>
		/// Layer given to the model holder built in initData and passed to the model factory for
		/// the hero model.
		/// </summary>
		private const int UI_LAYER = 10;
		/// <summary>
		/// Resources path of the reveal prefab that openShowHero instantiates after a successful
		/// evolve.
		/// </summary>
		protected const string UI_GACHAANIMPREFAB = @"GUI/GachaShowUI/gachaShowUI";

		protected UIHeroEvoMenu menu;
		protected GameObject window;
		protected GameObject windowBG;

		/// <summary>
		/// The three load flags are only written by the instantiate callbacks: MenuLoaded and
		/// HeadLoaded together in onInstantiated, BGLoaded in onBgInstantiated.
		/// </summary>
		protected bool MenuLoaded = false;
		protected bool BGLoaded = false;
		protected bool HeadLoaded = false;

		/// <summary>
		/// Hero being evolved; set from open's first argument or from the hero list selection, and
		/// set to null once the evolve result arrives.
		/// </summary>
		protected HeroContainer heroContainer;
		protected bool needRefrsh = false;

		/// <summary>
		/// Rebuilt by initMatData; its order matches the heads in matList and the index the menu
		/// passes to onMatClick.
		/// </summary>
		protected List<utils.heroEvoData> heroMaterials = new List<utils.heroEvoData>();

		/// <summary>
		/// Last material index accepted by onMatClick.
		/// </summary>
		private int currentIndex = -1;
		/// <summary>
		/// heroPos is the root that carries a UIPanel; heroPos1 is its offset child that receives
		/// the loaded model.
		/// </summary>
		private GameObject heroPos = null;
		private GameObject heroPos1 = null;
		private GameObject heroPos2 = null;
		private bool HeroModelLoaded;
		/// <summary>
		/// Source entries shown in the material popup; onListSet indexes into this same list.
		/// </summary>
		private List<CampaignSource> fromList = new List<CampaignSource>();
		private PopMainHeroFromListManager srcListPanel;
		/// <summary>
		/// Transform returned by the model factory; destory reads its UIHeroDetail to reset the
		/// star display.
		/// </summary>
		private Transform evoHeroTrans;
		/// <summary>
		/// Heads taken from ComponentCache; freeMatHead must pool them back before the list is
		/// cleared or rebuilt.
		/// </summary>
		private List<GameObject> matList = new List<GameObject>();
		private GameObject gachaShowUI;

		/// <summary>
		/// Optional callback from open's second argument, invoked with the evolved Hero.
		/// </summary>
		private OnEvent EvoCallback;

		/// <summary>
		/// False from the moment initData starts a model load until onLoadHeroFinish runs; close is
		/// ignored while it is false.
		/// </summary>
		private bool initHeroDone = false;

		/// <summary>
		/// Only reached while this object is bound to ClientNotifier, which happens just before
		/// each evolve request; it unbinds first so the handler does not stay registered. Argument
		/// 0 is the evolved Hero.
		/// </summary>
		[Observer(NotifyType.HeroEvolve)]
		public void HeroEvoFinish(GameEvent evt)
		{
			ClientNotifier.Instance().Unbind(this);
			AudioManager.getInstance().PlaySound(AudioConstants.SOUND_HEROEVO, false);
			WaitingManager.getInstance().StopConnecting();

			HeroContainer evoHero = new HeroContainer((Hero)evt.getArgs()[0]);

			// 走抽卡动画
			heroContainer = null;
			// The old model holder, pooled heads and material group are cleared before the reveal
			// starts, so the hidden panel holds nothing of the previous hero.
			if (heroPos1 != null)
			{
				GameObject.Destroy(heroPos1);
			}
			freeMatHead();
			menu.updateGroup(new List<GameObject>());
			openShowHero(evoHero);

			// 调用父界面回调刷新界面
			if (EvoCallback != null) EvoCallback(evoHero.Hero);
		}

		/// <summary>
		/// Moves the panel and background 3000 units up instead of destroying them, and
		/// OnShowClosed moves them back. The reveal receives one-element lists holding the new
		/// hero's ID and rank, in EVOLVE style.
		/// </summary>
		private void openShowHero(HeroContainer newHero)
		{
			gachaShowUI = UnityEngine.Object.Instantiate(Resources.Load(UI_GACHAANIMPREFAB)) as GameObject;
			gachaShowUI.transform.parent = this.anchor;
			if (window != null)
			{
				window.transform.localPosition = new Vector3(0, 3000, 0);
			}
			if (windowBG != null)
			{
				windowBG.transform.localPosition = new Vector3(0, 3000, windowBG.transform.localPosition.z);
			}
			WaitingManager.getInstance().StopConnecting();

			GachaShowUIManager manager = gachaShowUI.GetComponent<GachaShowUIManager>();
			manager.SetOnShowClosed(new System.Action(OnShowClosed));

			List<int> heroIDList = new List<int>();
			heroIDList.Add(newHero.Hero.Data.HeroID);

			List<int> heroRanks = new List<int>();
			heroRanks.Add(newHero.Hero.Rank);
			bool stoneNotEnough = false;

			manager.SetStyle(GachaShowType.EVOLVE, false);
			manager.SetContent(heroIDList);
			manager.SetRanks(heroRanks);
			gachaShowUI.transform.localScale = Vector3.one;
			// Play is called only after style, content and ranks are set.
			manager.Play();
		}

		/// <summary>
		/// The background keeps its own z when moved back. close(null) then only takes effect if
		/// the last model load has finished.
		/// </summary>
		private void OnShowClosed()
		{
			if (window != null)
			{
				window.transform.localPosition = new Vector3(0, 0, 0);
			}
			if (windowBG != null)
			{
				windowBG.transform.localPosition = new Vector3(0, 0, windowBG.transform.localPosition.z);
			}

			this.close(null);
		}

		private void onOpenCompleted(GameObject go)
		{
		}

		/// <summary>
		/// Callback from UIManager.openUI for the panel prefab. menu must be assigned before
		/// initData, which returns early when menu is null. The back button is routed through
		/// close, so it is gated by initHeroDone too.
		/// </summary>
		private void onInstantiated(GameObject window)
		{
			this.window = window;
			if (this.window != null)
			{
				menu = this.window.GetComponent<UIHeroEvoMenu>();
				initData();
				menu.registHeroClick(onHeroClick);
				menu.registMatClick(onMatClick);
				menu.registConfirmClick(onConfirmClick);
				menu.registBackClick(this.close);
				menu.registShortClick(onShortClick);

				MenuLoaded = true;
				HeadLoaded = true;
			}
		}

		/// <summary>
		/// Also called directly with a caller-supplied background from open and reopen. It pauses
		/// the main camera and hides two main-menu bars; destory undoes both.
		/// </summary>
		private void onBgInstantiated(GameObject windowBG)
		{
			this.windowBG = windowBG;
			if (this.windowBG != null)
			{
				UIFullBGMenu menu = this.windowBG.GetComponent<UIFullBGMenu>();
				BGLoaded = true;
				GameManager.getInstance().pauseMainCamera();
				UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(false);
				UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(false);
			}
		}

		/// <summary>
		/// arg must be a List&lt;object&gt; with at least three entries: [0] HeroContainer, [1]
		/// OnEvent callback, [2] background GameObject. A null entry leaves the field unchanged.
		/// For example, {hero, null, bg} keeps the old callback and opens only the panel prefab.
		/// </summary>
		public override void open(object arg)
		{
			GameObject tmpBgObject = null;
			if (arg != null)
			{
				List<object> argObject = (List<object>)arg;
				if (argObject[0] != null) heroContainer = (HeroContainer)argObject[0];
				if (argObject[1] != null) EvoCallback = (OnEvent)argObject[1];
				if (argObject[2] != null) tmpBgObject = (GameObject)(argObject[2]);
			}

			this.windowBG = tmpBgObject;
			// With no background given, both prefabs load and each name is paired with its
			// instantiate callback by position.
			if (this.windowBG == null)
				FX.UIManager.getInstance().openUI(new string[] { UI_PREFAB, BG_PREFAB }, onOpenCompleted, new FX.OnInstantiateOver[] { onInstantiated, onBgInstantiated }, this.anchor, true);
			else
			{
				// isHasBG marks the background as the caller's, so destory leaves it open.
				this.isHasBG = true;
				this.onBgInstantiated(this.windowBG);
				FX.UIManager.getInstance().openUI(new string[] { UI_PREFAB }, onOpenCompleted, new FX.OnInstantiateOver[] { onInstantiated }, this.anchor, true);
			}
		}

		public override void close(object arg)
		{
			if (!initHeroDone) return; // 新武将还没准备好就退出不抽卡动画
			base.close(arg);
		}

		/// <summary>
		/// Only rebuilds when a background was kept. It reruns the background setup, then reopens
		/// the panel prefab, and onInstantiated refills it from the current heroContainer.
		/// </summary>
		public override void reopen(object arg)
		{
			if (this.windowBG != null)
			{
				this.onBgInstantiated(this.windowBG);
				FX.UIManager.getInstance().openUI(new string[] { UI_PREFAB }, onOpenCompleted, new FX.OnInstantiateOver[] { onInstantiated }, this.anchor, true);
			}
		}

		public override void destory(object arg)
		{
			// 直接关闭UI时需要将各图片资源放回pool中
			freeMatHead();

			// 恢复属性的比例显示
			if (evoHeroTrans != null)
			{
				// Replaces the faded star preview set in initData with the StarLevel looked up by
				// heroContainer's own HeroID.
				UIHeroDetail uiHD = evoHeroTrans.GetComponentInChildren<UIHeroDetail>();
				// 资源继承
				int evoID = heroContainer.Hero.Data.HeroID;
				HeroSource evoData = SourceCache<HeroSource>.GetSource(evoID);

				uiHD.GetUIStar().FadeAndShow(evoData.StarLevel, false);
			}

			if (srcListPanel != null)
			{
				srcListPanel.close(null);
			}

			if (menu != null)
			{
				// Destroying heroPos also removes heroPos1 and the model parented under it.
				GameObject.Destroy(heroPos);
				menu.updateGroup(new List<GameObject>());
				menu.close();
			}
			// Only a background this manager opened itself is closed here.
			if (!this.isHasBG)
			{
				if (this.windowBG != null)
				{
					UIFullBGMenu menu = this.windowBG.GetComponent<UIFullBGMenu>();
					menu.close();
				}
			}
			// Undoes what onBgInstantiated changed.
			GameManager.getInstance().restoreMainCamera();
			UIDataManager.getInstance().getMainMenu().setOtherBarVisiable(true);
			UIDataManager.getInstance().getMainMenu().setHeadBarVisiable(true);
			GameObject.Destroy(this.gameObject);
		}

		/// <summary>
		/// Tears down the panel contents but keeps windowBG, the paused camera and the hidden bars,
		/// so reopen can rebuild on the same background.
		/// </summary>
		public override void hide(object arg)
		{
			freeMatHead();
			if (srcListPanel != null)
			{
				srcListPanel.close(null);
			}
			if (menu != null)
			{
				GameObject.Destroy(heroPos);
				menu.updateGroup(new List<GameObject>());
				menu.close();
			}
		}

		// 突破时
		private void onShortClick(object arg)
		{
			// The whole handler does nothing unless short evolve applies to this hero.
			if (HeroHelper.IsShortEvolveShow(LocalCache.Gamer, heroContainer))
			{
				List<HeroSource> heroCostList = new List<HeroSource>();
				// The gold cost counts every material, owned or not.
				foreach (heroEvoData hed in heroMaterials)
				{
					HeroSource isMatch = SourceCache<HeroSource>.GetSource(hed.heroID);
					heroCostList.Add(isMatch);
				}

				// 扣除的金币是否够支付
				int evolveCost = Calculation.Instance().GetHeroEvolveCost(heroContainer.Hero, heroCostList);
				if (!CYMEZO.UIData.UIDataManager.getInstance().getMainMenu().checkHaveEnoughResource(evolveCost, GameValueType.Money, true))
				{
					return;
				}

				// When the paid path is allowed, the price is computed from the unavailable
				// materials only. For example, with three materials and one missing,
				// missingCostList holds one entry. Otherwise a yes/no box offers to open charging.
				if (HeroHelper.CheckShortEvolveRMBCanUse(LocalCache.Gamer, heroContainer))
				{
					// 突破可用，扣除对应材料，突破
					List<HeroSource> missingCostList = new List<HeroSource>();
					foreach (heroEvoData hed in heroMaterials)
					{
						if (!hed.isAvaliable)
						{
							HeroSource missing = SourceCache<HeroSource>.GetSource(hed.heroID);
							missingCostList.Add(missing);
						}
					}
					int materialRMBCost = Calculation.Instance().GetHeroEvolveRMBCost(heroContainer.Hero, missingCostList);
					// Popup arguments are positional: buy callback, price as a string, description
					// text, resource combination type.
					List<object> param = new List<object>();
					param.Add(new OnEvent(ToBuyHeroEvolve)); // 点击购买时的回调
					param.Add(materialRMBCost + string.Empty);
					param.Add(TxtConstants.TXT_USERMBBUYEVOLVE); // 消耗资源说明文本
					param.Add(2); // UIStatic resCombination 2 RMB; 3 Items; 1 Resource
					MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopMainResourceBuyControl", param);
				}
				else
				{
					// 突破不可用
					MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION,
															TxtConstants.TXT_VIPNOTENOUGH,
															TxtConstants.TXT_YES,
															TxtConstants.TXT_NO,
															toCharge,
															null,
															null,
															msgBoxStyle.YesNo);
				}
			}
		}
		// 点击购买资源后向服务器发送请求
		private void ToBuyHeroEvolve(object arg)
		{
			// Binds before sending so HeroEvoFinish gets the reply. This is the same request as
			// the confirm path, plus the extra true argument.
			ClientNotifier.Instance().Bind(this);
			WaitingManager.getInstance().StartConnecting();
			DataSender.EvoHero(heroContainer.Hero.UniqueID, true);
		}

		/// <summary>
		/// Yes handler of the message box in onShortClick.
		/// </summary>
		private void toCharge(object[] args)
		{
			UIDataManager.getInstance().getMainMenu().OnChargeClick(null);
		}

		// 确认突破
		private void onConfirmClick(object arg)
		{

			// Level gate. When NormalMaxLevel is 0 or less, the hero must be at MaxLevel:
			// NormalMaxLevel 0, MaxLevel 60 and level 59 gives a tip naming 60. Otherwise the hero
			// must reach NormalMaxLevel: 40 with level 35 gives a tip naming 40.
			if (heroContainer != null)
			{
				// 英雄等级检查
				if (heroContainer.Hero.Level < heroContainer.Hero.MaxLevel
					&& heroContainer.Hero.Data.NormalMaxLevel <= 0 )
				{
					string FormatString = LanguageCache.Get("TXT_HEROLV_NOT_ENOUGH");
					string levelUpString = string.Format(FormatString, heroContainer.Hero.Data.Name, heroContainer.Hero.MaxLevel);
					TipsManager.GetInstance().ShowTips(levelUpString);
					return;
				}
				else if (heroContainer.Hero.Level < heroContainer.Hero.Data.NormalMaxLevel 
						&& heroContainer.Hero.Data.NormalMaxLevel > 0 )
				{
					string FormatString = LanguageCache.Get("TXT_HEROLV_NOT_ENOUGH");
					string levelUpString = string.Format(FormatString, heroContainer.Hero.Data.Name, heroContainer.Hero.Data.NormalMaxLevel);
					TipsManager.GetInstance().ShowTips(levelUpString);
					return;
				}

				if (utils.Calculator.checkHeroEvoMaterial(heroContainer))
				{
					// 扣除的金币是否够支付
					List<HeroSource> heroCostList = new List<HeroSource>();
					// Owned materials take their data from the first owned hero with a matching
					// HeroID; missing ones take it from a container built from the ID.
					foreach (heroEvoData data in heroMaterials)
					{
						HeroSource isMatch = null;
						if (data.isAvaliable)
						{
							HeroContainer hType = LocalCache.Gamer.HeroList.Find(delegate (HeroContainer h)
							{
								return h.Hero.HeroID == data.heroID;
							});
                            isMatch = hType.Hero.Data;
						}
						else
						{
							isMatch = data.heroID.convertToHeroContainer().Hero.Data;
						}
						heroCostList.Add(isMatch);
					}
					int evolveCost = Calculation.Instance().GetHeroEvolveCost(heroContainer.Hero, heroCostList);
					if (!UIDataManager.getInstance().getMainMenu().checkHaveEnoughResource(evolveCost, GameValueType.Money, true))
					{
						return;
					}
					// 运营请求时监听事件 
					ClientNotifier.Instance().Bind(this);
					WaitingManager.getInstance().StartConnecting();
					DataSender.EvoHero(heroContainer.Hero.UniqueID);
				}
				else
				{
					TipsManager.GetInstance().ShowTips(LanguageCache.Get("TXT_HEROFOOD_NOT_ENOUGH"));
				}
			}

		}

		private void onHeroClick(object arg)
		{
			// The list window gets the current hero, the selection callback and windowBG, so it
			// can reuse the same background.
			object[] args = { heroContainer, new OnEvent(onHeroSelectClick), windowBG };
			MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroEvoListControl", args);
		}

		private void onMatClick(object arg)
		{
			if (heroContainer == null)
			{
				return;
			}

			// The menu passes the material index as a string; an index past heroMaterials is
			// ignored.
			string argStr = (string)arg;
			int index = Int32.Parse(argStr);
			if (heroMaterials != null && index < heroMaterials.Count)
			{
				currentIndex = index;
				if (index >= heroMaterials.Count)
				{
					return;
				}
				// 显示英雄详细他，并可以跳转至对应关卡或技能合成
				Dictionary<string, string> listData = new Dictionary<string, string>();
				// No popup opens unless an ItemSource of type None is tied to this hero ID.
				ItemSource isItemSrc = SourceCache<ItemSource>.GetSourceList().ToList().Find(it => it.HeroID == heroMaterials[index].heroID && it.Type == ItemType.None);
				HeroContainer hType = heroMaterials[index].heroID.convertToHeroContainer();
				bool b = false;
				if (isItemSrc != null)
				{
					// An item with forge reagents is shown in fragment mode. For example, a
					// reagent needing 30 fragments while 12 are held gives FragmentCount 12 and
					// FragmentTotal 30. Otherwise campaign sources are listed and b stays false.
					if (isItemSrc.ForgeReagentList.Count > 0)
					{
						fromList = HeroHelper.GetHeroFragementFromStringList(heroMaterials[index].heroID);
						hType = heroMaterials[index].heroID.convertToHeroContainer();
						hType.type = ContainerType.HERO_FRAGMENT;
						var heroFragItem = LocalCache.Gamer.ItemList.Find(h => h.Data.Type == ItemType.HeroFragment && h.Data.HeroID == heroMaterials[index].heroID);
						// 如果碎片已经被合成为武将了，那么碎片就不存在了。
						ItemSource heroChips = SourceCache<ItemSource>.GetSourceList().ToList().Find(it => it.HeroID == heroMaterials[index].heroID && it.Type == ItemType.HeroFragment);
						// A count of 0 is used when the player holds no fragment item for this
						// hero.
						if (heroFragItem == null)
							hType.FragmentCount = 0;
						else
							hType.FragmentCount = heroFragItem.Number;
						Reagent isReagent = isItemSrc.ForgeReagentList.Find(it => it.ItemID == heroChips.ItemID);
						if (isReagent != null)
						{
							hType.FragmentTotal = isReagent.Number;
						}
						else
						{
							hType.FragmentTotal = 0;
						}

						b = true;
					}
					else
					{
						fromList = HeroHelper.GetHeroFromCampaignList(heroMaterials[index].heroID);
					}

					// Popup arguments are positional: set callback, close callback, source list,
					// container, fragment-mode flag.
					List<object> argn = new List<object>();

					argn.Add(new OnEvent(onListSet));
					argn.Add(new OnEvent(onListClose));
					argn.Add(fromList);
					argn.Add(hType);
					argn.Add(b);
					UnityEngine.Object obj = MainUIManager.getInstence().createPopWindows("prefabs/menuControl/PopMainHeroFromListControl", argn);
					srcListPanel = (PopMainHeroFromListManager)obj;
				}
			}
		}

		private void onListClose(object arg)
		{
			// Rebuilds the heads and cost from the current state when the popup closes.
			initMatData(); // 关闭材料信息
		}

		private void onListSet(object arg)
		{
			// arg is an index string into fromList; null or out-of-range values do nothing.
			if (arg == null)
			{
				return;
			}
			string argStr = (string)arg;
			int index = Int32.Parse(argStr);
			if (index >= fromList.Count)
			{
				return;
			}

			// windowBG is passed along to the campaign navigation.
			HeroHelper.GotoCampaignByCampaignSource(fromList[index], windowBG);
		}

		private void onHeroSelectClick(object arg)
		{
			if (arg != null)
			{
				HeroContainer newHero = (HeroContainer)arg;
				// Selecting the same container does nothing. Otherwise the model root is destroyed
				// and both holder references are cleared, so initData builds fresh holders for the
				// new hero.
				if (heroContainer != newHero)
				{
					UnityEngine.Object.Destroy(heroPos);
					heroPos = null;
					heroPos1 = null;
					heroContainer = (HeroContainer)arg;
					initData();
					needRefrsh = true;
				}
			}
		}

		/// <summary>
		/// Compares three skill slots (Leader, Passive, Normal) between heroContainer and the hero
		/// its EvolveID refers to. The current hero's skill fills the main fields. The EvolveID
		/// hero's skill fills the After fields and plays that slot's tween when the IDs differ or
		/// the current hero lacks the slot.
		/// </summary>
		private void initSkillData()
		{
			//新技能
			HeroSource hs = heroContainer.Hero.Data;
			//旧技能
			HeroContainer evoContainer = hs.EvolveID.convertToHeroContainer();
			List<MobSkill> oldSkills = CYMEZO.Game.HeroHelper.GetSkillList(evoContainer.Hero);
			List<MobSkill> newSkills = CYMEZO.Game.HeroHelper.GetSkillList(heroContainer.Hero);

			MobSkill newSkill;
			MobSkill oldSkill;
			//统率
			newSkill = newSkills.Find(s => s.Data.Type == SkillType.Leader);
			oldSkill = oldSkills.Find(s => s.Data.Type == SkillType.Leader);
			if (newSkill != null)
			{
				SkillSource newSS = SourceCache<SkillSource>.GetSource(newSkill.SkillID);
				menu.setAuraName(newSS.Name);
				string tempp = newSS.Description;
				string com = @"|";
				char ch = Convert.ToChar(com);
				// Leader descriptions keep only the text before the first '|'; "A|B" shows "A",
				// and text without '|' shows whole.
				string[] szlist = tempp.Split(ch);
				menu.setAuraDesc(szlist[0]);
				if (oldSkill != null)
				{
					SkillSource oldSS = SourceCache<SkillSource>.GetSource(oldSkill.SkillID);
					if (oldSkill.SkillID != newSkill.SkillID)
					{
						menu.setAuraAfterName(oldSS.Name);
						string oldtempp = oldSS.Description;
						string oldcom = @"|";
						char oldch = Convert.ToChar(com);
						string[] oldszlist = oldtempp.Split(ch);
						menu.setAuraAfterDesc(oldszlist[0]);
						menu.auraSrcTween.ResetToBeginning();
						menu.auraSrcTween.Play();
					}
				}
			}
			else
			{
				menu.setAuraName(TxtConstants.TXT_NULL);
				// A positive unlock star is prefixed to the unlock text, so 4 shows "4" followed
				// by TXT_STARUNLOCKTHESKILL; otherwise the no-skill text is shown.
				int unlockStar = HeroHelper.GetHeroSkillSourceUnlock(hs, SkillType.Leader);
				if (unlockStar > 0)
					menu.setAuraDesc(unlockStar + TxtConstants.TXT_STARUNLOCKTHESKILL);
				else
					menu.setAuraDesc(TxtConstants.TXT_NULLTECH);

				if (oldSkill != null)
				{
					SkillSource oldSS = SourceCache<SkillSource>.GetSource(oldSkill.SkillID);
					menu.setAuraAfterName(oldSS.Name);
					string oldtempp = oldSS.Description;
					string oldcom = @"|";
					char oldch = Convert.ToChar(oldcom);
					string[] oldszlist = oldtempp.Split(oldch);
					menu.setAuraAfterDesc(oldszlist[0]);
					menu.auraSrcTween.ResetToBeginning();
					menu.auraSrcTween.Play();
				}
			}

			//异动
			newSkill = newSkills.Find(s => s.Data.Type == SkillType.Passive);
			oldSkill = oldSkills.Find(s => s.Data.Type == SkillType.Passive);
			if (newSkill != null)
			{
				SkillSource newSS = SourceCache<SkillSource>.GetSource(newSkill.SkillID);
				menu.setPassiveName(newSS.Name);
				menu.setPassiveDesc(newSS.Description);
				if (oldSkill != null)
				{
					SkillSource oldSS = SourceCache<SkillSource>.GetSource(oldSkill.SkillID);
					if (oldSkill.SkillID != newSkill.SkillID)
					{
						menu.setPassiveAfterName(oldSS.Name);
						menu.setPassiveAfterDesc(oldSS.Description);
						menu.passiveSrcTween.ResetToBeginning();
						menu.passiveSrcTween.Play();
					}
				}
			}
			else
			{
				menu.setPassiveName(TxtConstants.TXT_NULL);
				int unlockStar = HeroHelper.GetHeroSkillSourceUnlock(hs, SkillType.Passive);
				if (unlockStar > 0)
					menu.setPassiveDesc(unlockStar + TxtConstants.TXT_STARUNLOCKTHESKILL);
				else
					menu.setPassiveDesc(TxtConstants.TXT_NULLTECH);
				{
					if (oldSkill != null)
					{
						SkillSource oldSS = SourceCache<SkillSource>.GetSource(oldSkill.SkillID);
						menu.setPassiveAfterName(oldSS.Name);
						menu.setPassiveAfterDesc(oldSS.Description);
						menu.passiveSrcTween.ResetToBeginning();
						menu.passiveSrcTween.Play();
					}
				}
			}

			//战法  消费统率 
			bool hasTech = false;
            // Resets the cost first, so a hero without a Normal skill shows 0 rather than the
            // previous hero's cost.
            menu.SetTechIconVisible(true);
            menu.setTechCost(0);
			newSkill = newSkills.Find(s => s.Data.Type == SkillType.Normal);
			oldSkill = oldSkills.Find(s => s.Data.Type == SkillType.Normal);
			if (newSkill != null)
			{
				hasTech = true; // 暂时无战法字段
				SkillSource newSS = SourceCache<SkillSource>.GetSource(newSkill.SkillID);
				menu.setTechName(newSS.Name);
				menu.setTechDesc(newSS.Description);
				// The cost comes from the skill source at the hero's current skill level.
				menu.setTechCost(COTK.Helpers.SkillHelper.GetSkillCost(newSS,newSkill.Level));
				if (oldSkill != null)
				{
					SkillSource oldSS = SourceCache<SkillSource>.GetSource(oldSkill.SkillID);
					if (oldSkill.SkillID != newSkill.SkillID)
					{
						menu.setTechAfterName(oldSS.Name);
						menu.setTechAfterDesc(oldSS.Description);
						menu.setTechAfterCost(COTK.Helpers.SkillHelper.GetSkillCost(oldSS,oldSkill.Level) + string.Empty);
						menu.techSrcTween.ResetToBeginning();
						menu.techSrcTween.Play();
					}
				}
			}
			else
			{
				menu.setTechName(TxtConstants.TXT_NULL);
				int unlockStar = HeroHelper.GetHeroSkillSourceUnlock(hs, SkillType.Normal);
				if (unlockStar > 0)
					menu.setTechDesc(unlockStar + TxtConstants.TXT_STARUNLOCKTHESKILL);
				else
					menu.setTechDesc(TxtConstants.TXT_NULLTECH);
				{
					if (oldSkill != null)
					{
						SkillSource oldSS = SourceCache<SkillSource>.GetSource(oldSkill.SkillID);
						menu.setTechAfterName(oldSS.Name);
						menu.setTechAfterDesc(oldSS.Description);
						menu.setTechAfterCost(COTK.Helpers.SkillHelper.GetSkillCost(oldSS,oldSkill.Level) + string.Empty);
						menu.techSrcTween.ResetToBeginning();
						menu.techSrcTween.Play();
					}
				}
			}
		}

		/// <summary>
		/// Called before every rebuild and on hide, destory and evolve finish, so no head stays out
		/// of the pool.
		/// </summary>
		private void freeMatHead()
		{
			foreach (GameObject go in matList)
			{
				FX.ComponentCache.GetInstance().Pool<HeroHeadComponent>(go);
			}
			matList.Clear();
		}

		/// <summary>
		/// Takes one pooled head per material, disables its collider and hides its level and
		/// rarity. Missing materials are greyed and use a template container. The gold cost is
		/// computed from the materials whose head was obtained.
		/// </summary>
		private void initMatData()
		{
			freeMatHead();
			heroMaterials = Calculator.getHeroEvoMaterial(heroContainer);
			List<HeroSource> heroCostList = new List<HeroSource>();
            //材料头像显示 材料为武将、碎片
			foreach (heroEvoData data in heroMaterials)
			{
				int heroId = data.heroID;
				HeroHeadComponent mat = FX.ComponentCache.GetInstance().Take<HeroHeadComponent>(window);
				HeroSource borther = SourceCache<HeroSource>.GetSource(data.heroID);
				if (mat != null)
				{
					mat.gameObject.collider.enabled = false;
					HeroHeadComponent heroCell = mat;
					HeroContainer hType = null;
					if (data.isAvaliable)
					{
						hType = LocalCache.Gamer.HeroList.Find(delegate (HeroContainer h)
						{
							return h.Hero.HeroID == data.heroID;
						});
					}
					else
					{
						hType = data.heroID.convertToHeroContainer();
					}
					heroCostList.Add(hType.Hero.Data);
					heroCell.setHero(hType);

                    // Shows a green note when this hero's fragments can be merged, and blank text
                    // otherwise.
                    if (ItemHelper.checkHeroChipsCanMergeByHero(hType.Hero.HeroID))
                    {
						heroCell.setDesc(TxtConstants.TXT_CHIPSCANMERGE, Color.green);
					}
					else
						heroCell.setDesc("", Color.green);

					heroCell.levelInfo.gameObject.SetActive(false);
					heroCell.nameInfo.GetComponent<UILabel>().text = borther.Name;
					heroCell.rarityInfo.gameObject.SetActive(false);
					if (data.isAvaliable)
					{
						heroCell.setGrey(false);
					}
					else
					{
						heroCell.setGrey(true);
					}
					matList.Add(mat.gameObject);
				}
			}
			menu.updateGroup(matList);

			int evolveCost = Calculation.Instance().GetHeroEvolveCost(heroContainer.Hero, heroCostList);
			menu.setHeroCost(evolveCost);
		}

		/// <summary>
		/// Needs both menu and heroContainer; with no hero it only shows a cost of 0. heroPos
		/// (UIPanel depth 5) and heroPos1 are created only when null, so a new hero needs them
		/// cleared first.
		/// </summary>
		protected void initData()
		{
			if (menu != null)
			{
				if (heroContainer != null)
				{
					initMatData();

					HeroModelLoaded = false;
					if (heroPos == null)
					{
						heroPos = new GameObject();
						UIPanel heroPanel = heroPos.AddComponent<UIPanel>();
						heroPanel.depth = 5;
						heroPos.layer = UI_LAYER;
					}
					heroPos.transform.localPosition = Vector3.zero;
					if (heroPos1 == null)
					{
						heroPos1 = new GameObject();
					}
					heroPos1.transform.parent = heroPos.transform;
					heroPos1.transform.localPosition = new Vector3(-0.54f, -0.63f, 1f);
					NMainUnitFactory factory = new NMainUnitFactory();
                    // createHero returns at once; the loaded model arrives later in
                    // onLoadHeroFinish.
                    evoHeroTrans = factory.createHero(heroContainer, heroPos1.transform, UI_LAYER, 2.3f, true, 0, true, onLoadHeroFinish, BattleUnitState.IDLE);

					// 资源继承
					int evoID = heroContainer.Hero.Data.EvolveID;
					var hd = evoID.convertToHeroContainer();
					UIHeroDetail uiHD = evoHeroTrans.GetComponentInChildren<UIHeroDetail>();
					// The detail UI is scaled to 0.8 on every axis, so a scale of 1 becomes 0.8.
					uiHD.uiRoot.transform.localScale = new Vector3(uiHD.uiRoot.transform.localScale.x * 0.8f, uiHD.uiRoot.transform.localScale.y * 0.8f, uiHD.uiRoot.transform.localScale.z * 0.8f);
					uiHD.uiRoot.transform.localPosition = new Vector3(0.03f, 0.57f, 0);
					uiHD.level.gameObject.SetActive(false);
					uiHD.AllowFrameClick(false);


					// Star preview from the EvolveID hero's star level. For example, levels 4 and
					// 3 give ResetStars(4, 3) and FadeAndShow(3, true).
					uiHD.ResetStars(hd.Hero.Data.StarLevel, heroContainer.Hero.Data.StarLevel);
					uiHD.GetUIStar().FadeAndShow(hd.Hero.Data.StarLevel - 1, true);

					WaitingManager.getInstance().UIWaiting(false);


					// Blocks close until the model load started above finishes.
					initHeroDone = false;

					initSkillData();
					// 更新短期活动进化是否显示
					if (HeroHelper.IsShortEvolveShow(LocalCache.Gamer, heroContainer))
					{
						NGUItools.ShowGameObject(menu.btnShort, true, 0f);
						// 设置置灰/取消
						if (HeroHelper.CheckShortEvolveRMBCanUse(LocalCache.Gamer, heroContainer))
						{
							NGUItools.SpriteChangeToColor(menu.btnShort, Color.white, false);
						}
						else
						{
							NGUItools.SpriteChangeToGrey(menu.btnShort, false);
						}
					}
					else
					{
						NGUItools.ShowGameObject(menu.btnShort, false, 0f);
					}
				}
				else
				{
					menu.setHeroCost(0);
				}
			}
		}

		/// <summary>
		/// Marks the hero ready, which unblocks close. The model's parent is moved under heroPos1
		/// at zero position and unit scale, turned 165 degrees about the Y axis.
		/// </summary>
		private void onLoadHeroFinish(GameObject obj)
		{
			if (!HeroModelLoaded)
			{
				HeroModelLoaded = true;
			}
			else
			{
			}
			WaitingManager.getInstance().StopUIWaiting();

			initHeroDone = true;
            if (obj != null)
            {
				obj.transform.parent.parent = heroPos1.transform;
				obj.transform.parent.localPosition = Vector3.zero;
				obj.transform.parent.localRotation = Quaternion.AngleAxis(165, new Vector3(0, 1, 0));
				obj.transform.parent.localScale = Vector3.one;
			}
		}
	}
}
