/*
 * Shows one hero as a spinnable 3D model, with UI for faction, name, rank, level and stars, and
 * cycles hint texts through the name label. A setHero call stores its options, fills the UI and
 * asks the model factory for a model. The factory's callback, InitState or InitState1, then builds
 * the animation state machine that FixedUpdate ticks. Update plays the SHOW animation on a random
 * timer and runs the name label through a loop of hold, fade out, swap text and fade in. When
 * bindEvent is set, the Observer handlers react to hero and item events by refreshing the UI or
 * the hints, and OnDestroy unbinds them.
 */
using COTK;
using COTK.Controllers;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CYMEZO.Game;
using utils;

public class UIHeroDetail : MonoBehaviour
{
	public UISprite camp;

	public UISprite colorNameBack;

	public UISprite colorLevelBack;

	public UILabel nameLab;

	public GameObject[] starObjs;

	public UILabel level;

	public GameObject collider;

	public UISprite primeSprite;

	public GameObject uiRoot;

	protected model.hero.HeroContainer container;

	protected GameObject heroModel3D;

	protected animation.AnimationStateMachine stateMachine;

	protected BaseAnimationStateAdapter animationStateAdapter;

	protected animation.BaseAnimationState baseState;

	protected bool showUI;

	/// <summary>
	/// Render layer that InitState applies to the model's parent.
	/// </summary>
	private int layer;

	/// <summary>
	/// When true, InitState turns the model's parent 180 degrees around its own up axis.
	/// </summary>
	private bool isTurn;

	private modelFactory.HeroModelCreateDone onDone;

	private model.BattleUnitState baseUnitState;

	private int uiDepth;

	private float size;

	private bool isAutoMove;

	/// <summary>
	/// Time of the last SHOW animation. Update compares it with waitTimeToMove to decide when to
	/// auto-play the next one.
	/// </summary>
	private float lastMoveTime;

	private float waitTimeToMove;

	/// <summary>
	/// Set only once a model and state machine exist. Update does nothing until then.
	/// </summary>
	private bool isInit;

	/// <summary>
	/// When true, the star row is picked by the hero's total possible stars and not by its current
	/// stars.
	/// </summary>
	private bool showEmptyStar;

	private bool bindEvent;

	private int renderQueue = 3000;

	private bool allowFrameClick = true;

	private UIHeroStars uiStar;

	/// <summary>
	/// Indexed by hero.Rank - 1 to pick the level backing sprite, so Rank must be 1 to 9. For
	/// example, Rank 5 gives "name_" + "4".
	/// </summary>
	private static readonly string[] BGName = new string[9]
	{
		"1",
		"2",
		"2",
		"4",
		"4",
		"6",
		"6",
		"8",
		"8"
	};

	private static readonly string lvName = "name_";

	private static readonly string camp_prefix = "camp_";

	private float minWaitTime = 5f;

	private float maxWaitTime = 10f;

	private model.hero.HeroConfig config;

	/// <summary>
	/// Hint texts for the name label. FadeIn moves the shown one to the back, so they rotate.
	/// </summary>
	private LinkedList<string> tips = new LinkedList<string>();

	/// <summary>
	/// True while the name label shows a hint rather than the hero's name. It picks the hold time
	/// and which text FadeIn shows next.
	/// </summary>
	private bool isTip;

	private static readonly float FADE_DURATION = 0.2f;

	/// <summary>
	/// Master switch for the name fade loop in Update. Exactly one of isReserving, isFadingOut and
	/// isFadingIn is active at a time.
	/// </summary>
	private bool isFading;

	private bool isReserving;

	private float reserveBeiginTime;

	private bool isFadingOut;

	private float fadeOutBeiginTime;

	private bool isFadingIn;

	private float fadeInBeiginTime;

	private static readonly float RESERVE_DURATION = 2f;

	private static readonly float NAME_RESERVE_DURATION = 5f;

	/// <summary>
	/// Preview path built from a bare config: a level-0 container, scale 1 and queue 3000. The
	/// factory calls InitState1 back, which never turns on uiRoot, so the UI stays hidden.
	/// </summary>
	public void setHero(model.hero.HeroConfig config)
	{
		uiRoot.SetActive(false);
		this.config = config;
		container = HeroUtils.convertToHeroContainer(config.getID(), 0, 0, null, 0);
		container.getHero().setRoot(base.transform.parent);
		modelFactory.GeneralModelFactory.getInstance().create3DModel(base.transform.parent, config, 1f, InitState1, 3000);
	}

	/// <summary>
	/// Same setup as InitState, but it passes the config to the adapter, always idles on layer 0,
	/// and logs any exception instead of passing it on.
	/// </summary>
	public void InitState1(GameObject heroObj)
	{
		try
		{
			SpinWithMouse component = collider.GetComponent<SpinWithMouse>();
			heroModel3D = heroObj;
			component.target = heroModel3D.transform;
			stateMachine = new animation.AnimationStateMachine(heroModel3D.transform);
			animationStateAdapter = new BaseAnimationStateAdapter(stateMachine, container.getHero(), null, 0.0333333351f, config);
			animationStateAdapter.Init(null, true, true);
			baseUnitState = model.BattleUnitState.IDLE;
			baseState = animationStateAdapter.getState(baseUnitState);
			stateMachine.changeState(baseState);
			SetLayers.setLayer(heroObj.transform.parent, 0);
			isInit = true;
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
	}

	/// <summary>
	/// The optional arguments are kept in fields because InitState reads them later, when the model
	/// is ready.
	/// </summary>
	public void setHero(model.hero.HeroContainer container, int layer = 0, float size = 1f, bool showUI = true, int uiDepth = 0, bool isTurn = false, modelFactory.HeroModelCreateDone onDone = null, model.BattleUnitState baseUnitState = model.BattleUnitState.IDLE, bool isAutoMove = false, float minMoveTime = 5f, float maxMoveTime = 10f, bool showEmptyStar = false, bool bindEvent = false, int renderQueue = 3000)
	{
		this.container = container;
		Hero hero = container.Hero;
		this.showUI = showUI;
		this.uiDepth = uiDepth;
		this.layer = layer;
		this.isTurn = isTurn;
		this.onDone = onDone;
		this.baseUnitState = baseUnitState;
		this.size = size;
		this.isAutoMove = isAutoMove;
		minWaitTime = minMoveTime;
		maxWaitTime = maxMoveTime;
		this.showEmptyStar = showEmptyStar;
		this.bindEvent = bindEvent;
		this.renderQueue = renderQueue;
		// Binding comes before ApplyUI so that the hint check inside it sees a bound view.
		container.getHero().setRoot(base.transform.parent);
		if (showUI)
		{
			if (bindEvent)
			{
				ClientNotifier.Instance().Bind(this);
			}
			UIWidget[] componentsInChildren = base.transform.GetComponentsInChildren<UIWidget>();
			// Moves every child widget up by uiDepth so that several detail views can stack.
			foreach (UIWidget uIWidget in componentsInChildren)
			{
				uIWidget.depth += uiDepth;
			}
			ApplyUI(hero);
			// The UI stays hidden until InitState shows it. If the hero has no Mob, no model is
			// built and the UI stays hidden.
			uiRoot.SetActive(false);
		}
		else
		{
			uiRoot.SetActive(false);
		}
		MobSource mob = hero.Mob;
		if (mob != null)
		{
			model.hero.HeroConfig heroConfig = model.GameManager.getInstance().getConfig().getHeroConfig(mob.ModelID);
			modelFactory.GeneralModelFactory.getInstance().create3DModel(base.transform.parent, heroConfig, size, InitState, renderQueue);
		}
	}

	protected void ShowStars()
	{
	}

	public void ApplyUI(Hero hero)
	{
		// Sprite names are built from data. For example, FactionType X gives "camp_x", and the
		// rank number itself names the name backing sprite.
		camp.spriteName = camp_prefix + hero.Data.FactionType.ToString().ToLower();
		nameLab.text = hero.Data.Name;
		colorNameBack.spriteName = hero.Rank.ToString();
		colorLevelBack.spriteName = lvName + BGName[hero.Rank - 1];
		level.text = hero.Level.ToString();
		if (hero.Mob != null)
		{
			primeSprite.spriteName = hero.Mob.PrimeType.ToString();
		}
		// Picks which star row to show. Only row num - 1 is active, and it draws the hero's
		// current StarLevel. For instance, 5 total stars with StarLevel 3 shows row 4 with 3
		// filled stars. If num is outside 1 to starObjs.Length, every row is hidden and uiStar
		// keeps its earlier value.
		int num;
		if (showEmptyStar)
		{
			num = HeroHelper.GetHeroTotalStar(hero.Data);
		}
		else
		{
			num = hero.Data.StarLevel;
		}
		for (int i = 0; i < starObjs.Length; i++)
		{
			if (i == num - 1)
			{
				starObjs[i].SetActive(true);
				uiStar = starObjs[i].GetComponent<UIHeroStars>();
			}
			else
			{
				starObjs[i].SetActive(false);
			}
		}
		if (uiStar != null)
		{
			uiStar.SetStarNum(hero.Data.StarLevel);
		}
		if (bindEvent)
		{
			RefreshTips();
		}
	}

	/// <summary>
	/// Swaps the visible star row to the one for totalStar stars, showing realStar of them.
	/// totalStar must be between 1 and starObjs.Length. Only the row held in uiStar is hidden
	/// first.
	/// </summary>
	public void ResetStars(int totalStar, int realStar)
	{
		if (uiStar != null)
		{
			uiStar.gameObject.SetActive(false);
		}
		starObjs[totalStar - 1].SetActive(true);
		uiStar = starObjs[totalStar - 1].GetComponent<UIHeroStars>();
		uiStar.SetStarNum(realStar);
	}

	public UIHeroStars GetUIStar()
	{
		return uiStar;
	}

	public void AllowFrameClick(bool allowFrameClick)
	{
		this.allowFrameClick = allowFrameClick;
	}

	/// <summary>
	/// Opens the hero info window. The argument list is, in order: the gamer's own copy of this
	/// hero looked up by UniqueID, two nulls and false.
	/// </summary>
	public void OnFrameClick()
	{
		if (allowFrameClick)
		{
			List<object> list = new List<object>();
			list.Add(HeroHelper.GetHero(LocalCache.Gamer, container.Hero.UniqueID));
			list.Add(null);
			list.Add(null);
			list.Add(false);
			MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroInfoControl", list);
		}
	}

	/// <summary>
	/// True only when the hero can evolve (EvolveID &gt; 0), has reached MaxLevel, and Calculator
	/// reports that the evolution materials are on hand.
	/// </summary>
	private bool CheckCanAdvance()
	{
		bool result = false;
		if (container.Hero != null && container.Hero.Data != null && (container.Hero.Data.EvolveID > 0 && container.Hero.Level >= container.Hero.MaxLevel) && Calculator.checkHeroEvoMaterial(container))
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// True when the current rank requires at least one equipment piece, the hero has at least that
	/// many items equipped, and its rank is below the cap set by its star level and the gamer's
	/// level.
	/// </summary>
	private bool CheckCanPromote()
	{
		bool result = false;
		List<RankEquip> eqs = container.Hero.Data.RankEquipList.FindAll((RankEquip r) => r.Rank == container.Hero.Rank);
		if (container.Hero != null && container.Hero.Data != null && container.Hero.EquipList.Count >= eqs.Count && eqs.Count > 0 && container.Hero.Rank < Calculation.Instance().GetHeroMaxRank(container.Hero.Data.StarLevel, LocalCache.Gamer.Level))
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Looks for a required piece for the current rank that is not equipped yet and either is owned
	/// with a met level requirement, or could be forged from a freshly made copy with a met level
	/// requirement. It stops at the first match.
	/// </summary>
	private bool CheckHaveEquipment()
	{
		bool result = false;
		if (container.Hero != null && container.Hero.Data != null)
		{
			List<RankEquip> list = container.Hero.Data.RankEquipList.FindAll((RankEquip u) => u.Rank == container.Hero.Rank);
			List<Item> list2 = container.Hero.EquipList;
			foreach (RankEquip re in list)
			{
				Item item = list2.Find((Item u) => u.ItemID == re.ItemID);
				if (item == null)
				{
					Item item2 = ItemHelper.getItem(LocalCache.Gamer, re.ItemID);
					if (item2 != null && LocalCache.Gamer.Level >= item2.Data.RequireLevel)
					{
						result = true;
						break;
					}
					Item item3 = ItemHelper.createItem(re.ItemID, 1);
					if (LocalCache.Gamer.Level >= item3.Data.RequireLevel && ItemHelper.CheckForgeEquipment(item3))
					{
						result = true;
						break;
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Rebuilds the hints in a fixed order (promote, advance, new equipment), resets the label to
	/// the white name, and starts the fade loop in its hold phase if any hint exists.
	/// </summary>
	private void RefreshTips()
	{
		tips = new LinkedList<string>();
		if (CheckCanPromote())
		{
			tips.AddLast(model.TxtConstants.TXT_CAN_PROMOTE);
		}
		if (CheckCanAdvance())
		{
			// For an evolvable hero, shows the next row up with the current stars and asks
			// UIHeroStars to fade in the extra star.
			ResetStars(container.Hero.Data.StarLevel + 1, container.Hero.Data.StarLevel);
			uiStar.FadeAndShow(container.Hero.Data.StarLevel, true);
			tips.AddLast(model.TxtConstants.TXT_CAN_ADVANCE);
		}
		if (CheckHaveEquipment())
		{
			tips.AddLast(model.TxtConstants.TXT_NEW_EQUIPMENT);
		}
		nameLab.text = container.Hero.Data.Name;
		nameLab.color = Color.white;
		if (tips.Count > 0)
		{
			TweenAlpha tweenAlpha = NameTween();
			tweenAlpha.enabled = true;
			isFading = true;
			isReserving = true;
			reserveBeiginTime = Time.time;
			isTip = false;
		}
		else
		{
			NameTween().enabled = false;
			isFading = false;
		}
	}

	/// <summary>
	/// Alpha goes from 1 to 0 over FADE_DURATION. Update switches the text once that time has
	/// passed.
	/// </summary>
	private void FadeOut()
	{
		TweenAlpha tweenAlpha = NameTween();
		tweenAlpha.from = 1f;
		tweenAlpha.to = 0f;
		tweenAlpha.duration = FADE_DURATION;
		tweenAlpha.ResetToBeginning();
		tweenAlpha.Play();
	}

	/// <summary>
	/// Alternates between the name and the next hint. With hints [A, B] the label shows name, A,
	/// name, B, name, A. Hints are yellow and the name is white.
	/// </summary>
	private void FadeIn()
	{
		if (isTip)
		{
			nameLab.text = container.Hero.Data.Name;
			nameLab.color = Color.white;
			isTip = false;
		}
		else if (tips.Count > 0)
		{
			string text = tips.First.Value;
			tips.RemoveFirst();
			tips.AddLast(text);
			isTip = true;
			nameLab.text = text;
			nameLab.color = Color.yellow;
		}
		TweenAlpha tweenAlpha = NameTween();
		tweenAlpha.from = 0f;
		tweenAlpha.to = 1f;
		tweenAlpha.duration = FADE_DURATION;
		tweenAlpha.ResetToBeginning();
		tweenAlpha.Play();
	}

	/// <summary>
	/// Adds a TweenAlpha the first time it is needed and reuses it after that.
	/// </summary>
	private TweenAlpha NameTween()
	{
		TweenAlpha tweenAlpha = nameLab.gameObject.GetComponent<TweenAlpha>();
		if (tweenAlpha == null)
		{
			tweenAlpha = nameLab.gameObject.AddComponent<TweenAlpha>();
		}
		return tweenAlpha;
	}

	[Observer(NotifyType.HeroMerge)]
	public void OnHeroMerge(model.GameEvent evt)
	{
		object[] args = evt.getArgs();
		// args[0] is a Hero. If it matches ours by UniqueID, the container is replaced and the UI
		// redrawn. Any other hero only triggers a hint recheck.
		model.hero.HeroContainer heroContainer = new model.hero.HeroContainer((Hero)args[0]);
		if (container.Hero.UniqueID == heroContainer.Hero.UniqueID)
		{
			container = heroContainer;
			container.getHero().setRoot(base.transform.parent);
			ApplyUI(container.Hero);
		}
		else
		{
			RefreshTips();
		}
	}

	[Observer(NotifyType.HeroBrk)]
	public void OnHeroBrkThrough(model.GameEvent evt)
	{
		object[] args = evt.getArgs();
		model.hero.HeroContainer heroContainer = new model.hero.HeroContainer((Hero)args[0]);
		if (container.Hero.UniqueID == heroContainer.Hero.UniqueID)
		{
			container = heroContainer;
			container.getHero().setRoot(base.transform.parent);
			ApplyUI(container.Hero);
		}
		else
		{
			RefreshTips();
		}
	}

	[Observer(NotifyType.HeroEvolve)]
	public void OnHeroEvolve(model.GameEvent evt)
	{
		object[] args = evt.getArgs();
		model.hero.HeroContainer heroContainer = new model.hero.HeroContainer((Hero)args[0]);
		if (container.Hero.UniqueID == heroContainer.Hero.UniqueID)
		{
			container = heroContainer;
			container.getHero().setRoot(base.transform.parent);
			ApplyUI(container.Hero);
			// Animates the newly gained star. uiStar was just set by ApplyUI.
			uiStar.FadeAndShow(container.Hero.Data.StarLevel - 1, false);
			// The old model is destroyed and a new one is requested. isInit stays false until
			// InitState runs for the new model.
			UnityEngine.Object.Destroy(heroModel3D);
			MobSource mob = container.Hero.Mob;
			if (mob != null)
			{
				model.hero.HeroConfig heroConfig = model.GameManager.getInstance().getConfig().getHeroConfig(mob.ModelID);
				modelFactory.GeneralModelFactory.getInstance().create3DModel(base.transform.parent, heroConfig, size, InitState, renderQueue);
			}
			isInit = false;
		}
		else
		{
			RefreshTips();
		}
	}

	[Observer(NotifyType.HeroUpgradeRank)]
	public void OnHeroUpgradeRank(model.GameEvent evt)
	{
		object[] args = evt.getArgs();
		// Unlike the other hero events, args[0] here is already a HeroContainer.
		model.hero.HeroContainer heroContainer = (model.hero.HeroContainer)args[0];
		if (container.Hero.UniqueID == heroContainer.Hero.UniqueID)
		{
			container = heroContainer;
			container.getHero().setRoot(base.transform.parent);
			ApplyUI(container.Hero);
		}
		else
		{
			RefreshTips();
		}
	}

	/// <summary>
	/// Later SHOW animations return to this state. If the adapter has no state for it, the current
	/// animation keeps playing.
	/// </summary>
	public void ChangeBaseState(model.BattleUnitState baseUnitState)
	{
		this.baseUnitState = baseUnitState;
		baseState = animationStateAdapter.getState(baseUnitState);
		if (baseState != null)
		{
			stateMachine.changeState(baseState);
		}
	}

	[Observer(NotifyType.ItemListUpdate)]
	public void OnListUpdate(model.GameEvent evt)
	{
		RefreshTips();
	}

	[Observer(NotifyType.ItemSell)]
	public void OnItemSell(model.GameEvent evt)
	{
		RefreshTips();
	}

	[Observer(NotifyType.ItemEquip)]
	public void OnItemEquip(model.GameEvent evt)
	{
		RefreshTips();
	}

	[Observer(NotifyType.ItemForge)]
	public void OnItemForge(model.GameEvent evt)
	{
		RefreshTips();
	}

	/// <summary>
	/// A hint check runs only when the experience gained is positive.
	/// </summary>
	[Observer(NotifyType.GamerGainExp)]
	public void OnGainExp(model.GameEvent evt)
	{
		int num = (int)evt.getArgs()[0];
		if (num > 0)
		{
			RefreshTips();
		}
	}

	[Observer(NotifyType.HeroAdd)]
	public void OnHeroAdd(model.GameEvent evt)
	{
		RefreshTips();
	}

	[Observer(NotifyType.HeroSell)]
	public void OnHeroSell(model.GameEvent evt)
	{
		RefreshTips();
	}

	/// <summary>
	/// A hook on the state's last turn returns to the base state, and the auto-play timer restarts
	/// with a new random wait.
	/// </summary>
	public void ForceChangeState(model.BattleUnitState baseUnitState)
	{
		animation.BaseAnimationState state = animationStateAdapter.getState(baseUnitState);
		if (state != null)
		{
			state.addTurnLogic(state.getTotalTurn() - 1, new animation.ITurnHandler(GoBackToBase));
			stateMachine.changeState(state);
			lastMoveTime = Time.time;
			waitTimeToMove = TimeRandomHelper.RandomTime(minWaitTime, maxWaitTime);
		}
		else
		{
			Debug.LogError("null");
		}
	}

	/// <summary>
	/// Factory callback for the container path. It uses the options stored by setHero, calls onDone
	/// with the model, starts the auto-play timer and only then shows the UI.
	/// </summary>
	public void InitState(GameObject heroObj)
	{
		SpinWithMouse component = collider.GetComponent<SpinWithMouse>();
		heroModel3D = heroObj;
		component.target = heroModel3D.transform;
		stateMachine = new animation.AnimationStateMachine(heroModel3D.transform);
		animationStateAdapter = new BaseAnimationStateAdapter(stateMachine, container.getHero(), null, 0.0333333351f);
		animationStateAdapter.Init(null, true, true);
		baseState = animationStateAdapter.getState(baseUnitState);
		stateMachine.changeState(baseState);
		SetLayers.setLayer(heroObj.transform.parent, layer);
		if (isTurn)
		{
			heroObj.transform.parent.RotateAround(heroObj.transform.parent.position, heroObj.transform.parent.up, 180f);
		}
		if (onDone != null)
		{
			onDone(heroObj);
		}
		isInit = true;
		lastMoveTime = Time.time;
		waitTimeToMove = TimeRandomHelper.RandomTime(minWaitTime, maxWaitTime);
		if (showUI)
		{
			uiRoot.SetActive(true);
		}
	}

	/// <summary>
	/// Runs only while the base state is playing, so a SHOW already in progress is never restarted.
	/// It also serves as the auto-play trigger.
	/// </summary>
	public void OnClick()
	{
		if (heroModel3D != null && stateMachine.getCurrentState() == baseState)
		{
			animation.BaseAnimationState state = animationStateAdapter.getState(model.BattleUnitState.SHOW);
			if (state != null)
			{
				state.addTurnLogic(state.getTotalTurn() - 1, new animation.ITurnHandler(GoBackToBase));
				stateMachine.changeState(state);
				lastMoveTime = Time.time;
				waitTimeToMove = TimeRandomHelper.RandomTime(minWaitTime, maxWaitTime);
			}
			else
			{
				Debug.LogError("nulllll");
			}
		}
	}

	private void GoBackToBase()
	{
		stateMachine.changeState(baseState);
	}

	private void Update()
	{
		// Auto-play: once the random wait (between minWaitTime and maxWaitTime) has passed since
		// the last SHOW, it plays another.
		if (isInit && isAutoMove && Time.time - lastMoveTime > waitTimeToMove)
		{
			OnClick();
		}
		if (isInit && isFading)
		{
			if (isReserving)
			{
				// Hold time: 2 s for a hint and 5 s for the name, followed by a 0.2 s fade out, a
				// text swap and a 0.2 s fade in.
				float num;
				if (isTip)
				{
					num = RESERVE_DURATION;
				}
				else
				{
					num = NAME_RESERVE_DURATION;
				}
				if (Time.time - reserveBeiginTime > num)
				{
					isReserving = false;
					FadeOut();
					isFadingOut = true;
					fadeOutBeiginTime = Time.time;
				}
			}
			if (isFadingOut && Time.time - fadeOutBeiginTime > FADE_DURATION)
			{
				isFadingOut = false;
				FadeIn();
				isFadingIn = true;
				fadeInBeiginTime = Time.time;
			}
			if (isFadingIn && Time.time - fadeInBeiginTime > FADE_DURATION)
			{
				isFadingIn = false;
				isReserving = true;
				reserveBeiginTime = Time.time;
			}
		}
	}

	private void FixedUpdate()
	{
		// The state machine is ticked at the fixed physics rate and only after a model has been
		// built.
		if (stateMachine != null)
		{
			stateMachine.act();
		}
	}

	private void OnDestroy()
	{
		// Unbinds only in the case where setHero bound it.
		if (showUI && bindEvent)
		{
			ClientNotifier.Instance().Unbind(this);
		}
	}
}
