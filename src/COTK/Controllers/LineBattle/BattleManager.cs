/*
 * Sets up and drives one line battle. An Init overload builds every attacker, defender and map
 * unit through mode-specific factories, hides them, files them in grid caches and fills a pool of
 * states indexed by GameBattleState; changeState then picks the state that Update forwards to.
 * Unit creation reports back through a shared counter, and the caller's init callback runs once
 * the last unit has reported. Grid cells and world positions are converted both ways by two
 * methods handed to a line path finder. Arena stop, auto and manual buttons are wired to a quit
 * dialog and to skill-selection toggles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using model;
using model.fury;
using COTK.Models;
using modelFactory;
using UnityEngine;
using COTK.Helpers;
using CYMEZO.Game;
using COTK.Controllers.LineBattle;
using DrasaNia.Framework;
using model.skill;
using pathfinder;
using CYMEZO.Scene;

namespace COTK.Controllers.LineBattle
{
	public class BattleManager
	{
		/// <summary>
		/// Rows per battle line: the map's rows are grouped in bands of three, one band per line.
		/// </summary>
		const int LINE_COUNT = 3;
		const int FORMATION_WIDTH = 3;

		public BattleEnvironment battleEnvironment { private set; get; }
		public BoxDropManager BoxManager { private set; get; }

		public ISkillSelector atkerSelector { private set; get; }
		public ISkillSelector deferSelector { private set; get; }

		/// <summary>
		/// Counts down unit creation callbacks. When the count reaches exactly zero, it closes the
		/// model factory batch opened by Init and runs the init-over callback; calls after that
		/// take the count below zero and do nothing. If onInitOver is null, EndBatch is never
		/// called.
		/// </summary>
		class CreateOverCounter
		{
			int totalToCreate;
			Action onInitOver;
			BattleManager battleManager;

			public CreateOverCounter(int totalCount, Action onInitOver, BattleManager battleManager)
			{
				this.totalToCreate = totalCount;
				this.onInitOver = onInitOver;
				this.battleManager = battleManager;
			}
			public void onCreateOver(HeroUnitModel unitModel)
			{
				totalToCreate--;
				if (unitModel != null)
				{
					UnityEngine.Debug.Log(unitModel.getID() + " create over...");
				}

				UnityEngine.Debug.Log(totalToCreate + " left");
				if (totalToCreate == 0 && onInitOver != null)
				{
					GeneralModelFactory.getInstance().EndBatch();
					onInitOver();
				}
			}
		}

		public List<Item> currentLoots { private set; get; }
		/// <summary>
		/// Adds only items not already in the list, as judged by the items' equality.
		/// </summary>
		public void AddCurrentLoot(List<Item> items)
		{
			foreach (Item item in items)
			{
				if (!currentLoots.Contains(item))
				{
					currentLoots.Add(item);
				}
			}
		}

		private AttrModifierPair[] attackerAttrPair;
		private AttrModifierPair[] defencerAttrPair;

		/// <summary>
		/// Returns the formation modifiers computed in Init for the given side, or null for any
		/// other side value.
		/// </summary>
		public AttrModifierPair[] GetAttributeModifiers(GameSide side = GameSide.attacker)
		{
			if (side == GameSide.attacker)
				return attackerAttrPair;
			else if (side == GameSide.defencer)
				return defencerAttrPair;
			return null;
		}

		/// <summary>
		/// Manual play lets the attacker selector pick skills and turns on skill bar focus; SetAuto
		/// below does the reverse. The constructor hooks both to the arena UI.
		/// </summary>
		private void SetNoAuto()
		{
			if (atkerSelector != null)
				atkerSelector.SetEnable(true);
			skillBar.SetFocusEnable(true);
		}
		private void SetAuto()
		{
			if (atkerSelector != null)
				atkerSelector.SetEnable(false);
			skillBar.SetFocusEnable(false);
		}
		/// <summary>
		/// Continue answer of the quit dialog; it undoes the Pause made by ArenaStop.
		/// </summary>
		private void ArenaStart(object[] args)
		{
			battleEnvironment.Restore();
		}
		/// <summary>
		/// Quit answer. It records a loss with total revives set to paid plus coupon revives, and
		/// binds this instance to the notifier so that OnResultCommitted hears the commit. It then
		/// disables the skill bar and sends the result.
		/// </summary>
		private void ConfirmQuit(object[] args)
		{
			LocalCache.battleData.battleResult.ResultStatus = BattleResultStatus.Lose;
			LocalCache.battleData.battleResult.ReviveTimes = LocalCache.battleData.rmbReviveTimes + LocalCache.battleData.couponReviveTimes;
			LocalCache.battleData.battleResult.RMBReviveTimes = LocalCache.battleData.rmbReviveTimes;
			ClientNotifier.Instance().Bind<BattleManager>(this);
			skillBar.SetEnable(false);
			DataSender.InformResult(LocalCache.battleData.battleResult);
		}
		/// <summary>
		/// Handles the commit of the result. It stops listening, ends the waiting indicator, clears
		/// the saved battle archive and loads the farm scene.
		/// </summary>
		[Observer(NotifyType.BattleCommited)]
		public void OnResultCommitted(GameEvent evt)
		{
			ClientNotifier.Instance().Unbind<BattleManager>(this);

			WaitingManager.getInstance().StopConnecting();

			COTK.Helpers.BattleDataHelper.ClearArchive(LocalCache.battleData);
			SceneManager.getInstence().loadScene(SceneType.FARM);
		}

        private UIArena arenaUI;
		public UIArena GetUIArena()
		{
			return arenaUI;
		}

		private int lootCount = 0;
		private int heroCount = 0;
		/// <summary>
		/// Each increment is shown at once on the arena box label; AddHeroCount does the same on
		/// the hero label.
		/// </summary>
		public void AddLootCount()
		{
			this.lootCount++;
			arenaUI.SetBoxLabel(this.lootCount);
		}
		public void AddHeroCount()
		{
			this.heroCount++;
            arenaUI.SetHeroLabel(this.heroCount);
		}

		/// <summary>
		/// Pauses the battle and asks whether to quit; ConfirmQuit and ArenaStart handle the two
		/// answers.
		/// </summary>
		private void ArenaStop()
		{
			battleEnvironment.Pause();
			MessageBoxManager.getInstance().Choose(LanguageCache.Get("TXT_QUITTITLE"), LanguageCache.Get("TXT_QUITORNOT"), TxtConstants.TXT_QUIT, TxtConstants.TXT_CONTINUE, ConfirmQuit,ArenaStart, null);
		}

		private BattleResultUIManager battleUIMgr;
		public BattleResultUIManager getResultUIManager() { return battleUIMgr; }
		public readonly FlagManager FlagMgr;

		/// <summary>
		/// Any side other than attacker is stored as the defender's recorder; GetFuryRecorder reads
		/// it back the same way.
		/// </summary>
		public void SetFuryRecorder(FuryRecorder recorder, GameSide side = GameSide.attacker)
		{
			if (side == GameSide.attacker)
			{
				atkerFuryRecorder = recorder;
			}
			else
			{
				defencerFuryRecorder = recorder;
			}
		}
		public FuryRecorder GetFuryRecorder(GameSide side = GameSide.attacker)
		{
			if (side == GameSide.attacker)
				return atkerFuryRecorder;
			return defencerFuryRecorder;
		}

		/// <summary>
		/// Grid size in cells, as passed to the constructor. The conversions treat MAP_SIZEW and
		/// MAP_SIZEH as extents on either side of the plane's position.
		/// </summary>
		private readonly int MAP_WIDTH;
		private readonly int MAP_HEIGHT;
		private float MAP_SIZEW;
        private float MAP_SIZEH;
		private Vector3 center;
        private Transform plane;
        private Transform scene;//容纳战场信息的对象
		/// <summary>
		/// Each Init creates these states, and later calls reuse them; the array index is the
		/// GameBattleState value.
		/// </summary>
		private IBattleManagerState currentState;
		private IBattleManagerState[] statePool;

		private Turn turn;

		/// <summary>
		/// Map units per scene, each an [x, y] grid. atkerCache is indexed [wave, slot], and
		/// deferCache holds one [wave, slot] grid per defence set.
		/// </summary>
		private IBattleUnit[][,] mapTransCache;
		private IBattleUnit[,] atkerCache;
		private IBattleUnit[][,] deferCache;
		private WaveList attackerWave;
		private WaveList[] defenceWave;
		public HeroUnitModel[] attackerHeroes;

        /// <summary>
        /// Units currently in play. The path finder and the battle states share this set, and
        /// GetActiveBattleUnit prunes dead units from it.
        /// </summary>
        private HashSet<IBattleUnit> activeUnits;
		float scale;

		FuryRecorder atkerFuryRecorder;
		FuryRecorder defencerFuryRecorder;

		public bool IsSkillShowtime = false;
		public SkillBar skillBar;
		SkillListener skillListenner;

		float sceneSwitchDistance;

		public int CurrentScene;

		/// <summary>
		/// plane must carry a Collider. Its bounds, scaled by the plane's local scale, give the
		/// world size used by every grid conversion. scale is twice that width divided by the
		/// column count, so a width of 20 over 10 columns gives 4. The state pool gets one empty
		/// slot per GameBattleState value, and the arena callbacks and the chain manager listener
		/// are registered here.
		/// </summary>
		public BattleManager(int width, int height,
			BattleEnvironment env, BattleResultUIManager resultUIManager,
			UIArena arenaUI, FlagManager flagMgr,
			Transform plane, Transform scene,
			FuryRecorder attackerFuryRecorder, FuryRecorder defencerFuryRecorder,
			SkillBar skillBar)
		{
			this.MAP_WIDTH = width;
			this.MAP_HEIGHT = height;
			this.battleEnvironment = env;
			this.BoxManager = new BoxDropManager();
			this.plane = plane;
			Collider surface = plane.GetComponent<Collider>();

			Bounds additBounds = surface.bounds;

            Vector3 planeSize = plane.localScale;
            Vector3 size = new Vector3(additBounds.size.x * planeSize.x, additBounds.size.y * planeSize.y, additBounds.size.z * planeSize.z);
            center = plane.position;
			MAP_SIZEW = size.x;
            MAP_SIZEH = size.z;
			this.scene = scene;
            		this.scale = MAP_SIZEW * 2 / (MAP_WIDTH);
			this.sceneSwitchDistance = additBounds.size.x;

			atkerFuryRecorder = attackerFuryRecorder;
			this.defencerFuryRecorder = defencerFuryRecorder;
			this.skillBar = skillBar;

			battleUIMgr = resultUIManager;

			this.arenaUI = arenaUI;
			FlagMgr = flagMgr;
			statePool = new IBattleManagerState[Enum.GetValues(typeof(GameBattleState)).Length];

			skillListenner = new SkillListener();//两方施放技能的监听者

			turn = new Turn();
			currentLoots = new List<Item>();
			activeUnits = new HashSet<IBattleUnit>();

			arenaUI.SetStopCallBack(ArenaStop);
			arenaUI.SetAutoCallBack(SetAuto);
			arenaUI.SetNoAutoCallBack(SetNoAuto);
			env.AddOnBattleEvent(COTK.LineBattle.ChainManager.OnBattleEvent);
		}

		public Transform getPlane() {
			return plane;
		}

		public float getScale()
		{
			return scale;
		}

		/// <summary>
		/// Column x counts as the bottom for attackers at the last column of
		/// BattleConstants.MAP_WIDTH, and for defenders at columns 0 and 1. Any other side is never
		/// at the bottom.
		/// </summary>
		public bool IsBottom(GameSide side, int x)
		{
			if (side == GameSide.attacker)
				return x >= BattleConstants.MAP_WIDTH - 1;
			else if (side == GameSide.defencer)
				return x <= 1;
			return false;

		}

		/// <summary>
		/// Converts a world position to a fractional grid cell. The offset from the plane's minimum
		/// corner is unskewed by z times the tangent of a fixed angle, then scaled so x runs from 0
		/// to MAP_WIDTH-1. The row is flipped, so a point at the minimum x and z corner maps to
		/// column 0, row MAP_HEIGHT-1.
		/// </summary>
		private float[] Vector2Point(Vector3 v)
		{
			Vector3 paraV = v - (plane != null ? plane.position : Vector3.zero) - new Vector3(-MAP_SIZEW, 0, -MAP_SIZEH);
			paraV.x -= (paraV.z * Mathf.Tan(-0.17453294f));
			float x = (MAP_WIDTH - 1) * paraV.x / (2 * MAP_SIZEW);
			float y = (MAP_HEIGHT - 1) * paraV.z / (2 * MAP_SIZEH);
			return new float[]{ x, MAP_HEIGHT - 1 - y};
		}

		/// <summary>
		/// First snaps the row to the middle row of its line band and writes it back into point, so
		/// rows 3, 4 and 5 all become 4. It then reverses the scaling and skew of Vector2Point and
		/// offsets the result from the plane's minimum corner. With no plane, it returns
		/// Vector3.zero.
		/// </summary>
		private Vector3 Point2Vector(float[] point)
		{
			int p = (int)(point[1] / LINE_COUNT) * LINE_COUNT + LINE_COUNT / 2;
			point[1] = p;
			float x = point[0] * 2 * MAP_SIZEW / (MAP_WIDTH - 1);
			float y = point[1] * 2 * MAP_SIZEH / (MAP_HEIGHT - 1);
			y = 2 * MAP_SIZEH - y;
			x += (y * Mathf.Tan(-0.17453294f));

			if (plane != null)
				return new Vector3(-MAP_SIZEW + x , 0, -MAP_SIZEH+ y) + plane.position;

			return Vector3.zero;
		}

		private void LoadData()
		{
		}

		private void InitPathFinder()
		{
			int[] lineRoadMap = new int[BattleConstants.MAP_HEIGHT];
			for (int i = 0; i < lineRoadMap.Length; i++)
			{
				lineRoadMap[i] = i / LINE_COUNT;
			}
			PathFinder pathfinder = new LinePathFinder(BattleConstants.MAP_WIDTH, BattleConstants.MAP_HEIGHT, lineRoadMap, activeUnits, LINE_COUNT);
			pathfinder.setPoint2Vector(new Point2Vector(Point2Vector));
			pathfinder.setVector2Point(new Vector2Point(Vector2Point));
			GameManager.getInstance().setPathFinder(pathfinder);
		}

		/// <summary>
		/// The batch opened here is closed by the creation counter once every unit reports. The
		/// expected total is the attacker count, plus the defender count, plus each occupied map
		/// cell.
		/// </summary>
		public void Init(WaveList attacker, WaveList defencer, BattleMap battleMap, Action battleInitOver, BattleMode mode = BattleMode.BATTLE_PVP)
		{
			GeneralModelFactory.getInstance().StartBatch();
			InitPathFinder();
			attackerWave = attacker;
			defenceWave = new WaveList[] { defencer };
			attackerAttrPair = FormationHelpers.GetAmplifierOfFormation(SourceCache<FormationSource>.GetSource(attackerWave.formationID));
			defencerAttrPair = FormationHelpers.GetAmplifierOfFormation(SourceCache<FormationSource>.GetSource(defencer.formationID));

			deferSelector = new RandomDelaySelector(2.0f);
			atkerSelector = new RandomDelaySelector(2.0f);

            ISkillFactory skillFactory = null;
            Factory.LineBattleUnitFactory unitFactory = null;

            // Only the PvP and tower modes set factories; the skill factory is installed globally
            // before any unit is built.
            switch (mode)
            {
                case BattleMode.BATTLE_PVP:
                    skillFactory = new Factory.LineBattlePvPSkillFactory(atkerFuryRecorder, defencerFuryRecorder, atkerSelector, deferSelector);
                    unitFactory = new Factory.LineBattlePvPUnitFactory();
                    break;
                case BattleMode.BATTLE_TOWER:
                    skillFactory = new Factory.LineBattleSkillFactory(atkerFuryRecorder, defencerFuryRecorder, atkerSelector, deferSelector);
                    unitFactory = new Factory.LineBattleTowerUnitFactory();
                    break;
            }

			GameManager.getInstance().setSkillFactory(skillFactory);

			var modelFactory = GeneralModelFactory.getInstance();

			atkerCache = new IBattleUnit[3, 3];
			int waveCount = 0;
			foreach (WaveList list in defenceWave)
				waveCount += list.getTotalCount();//先统计单位数

			if (battleMap != null)
			{
				for (int x = 0; x < battleMap.width; x++)
				{
					for (int y = 0; y < battleMap.height; y++)
					{
						if (BattleMapHelper.getUnitData(battleMap, x, y) != null)
						{
							waveCount++;
						}
					}
				}
			}
			CreateOverCounter createCounter = new CreateOverCounter(attacker.getTotalCount() + waveCount, battleInitOver, this);
			HeroUnitModel[] atkerHero = new HeroUnitModel[attacker.getTotalCount()];

			int k = 0;
			// At most three attacker waves are read, matching the 3-by-3 atkerCache, which is
			// indexed [wave, slot].
			int attackerWaveCount = Mathf.Min(attacker.getWaveCount(), 3);

			UnitData[] attackArrayData = attackerWave.GetAllUnitData();//处理属效克制

			//创建攻击方
			for (int i = 0; i < attackerWaveCount; i++)
			{
				UnitData[] waveData = attacker.getWave(i);
				for (int j = 0; j < waveData.Length; j++)
				{
					if (waveData[j] != null)
					{
						// Each unit is hidden until a battle state shows it and is observed by the
						// shared skill listener. The cast to HeroUnitModel means the unit factory
						// must return heroes for attackers, since these feed the skill bar.
						var temp = unitFactory.createBattleUnit(waveData[j], createCounter.onCreateOver, skillFactory, attackArrayData);
						atkerCache[i, j] = temp;
						temp.setGameSide(GameSide.attacker);
						temp.getRoot().gameObject.SetActive(false);
						atkerHero[k] = (HeroUnitModel)temp;
						temp.addObserver(skillListenner);//加事件监听
						k++;
					}
				}
			}
			attackerHeroes = atkerHero;
			// Skill bar buttons report an index into attackerHeroes, which OnSkillClick turns into
			// a user-click event.
			skillBar.SetResponse(OnSkillClick);
			skillBar.SetBattleUnit(atkerHero);
			skillBar.SetSelector(atkerSelector);


			// In tower mode, the attacker's skill selector starts disabled.
			if (mode == BattleMode.BATTLE_TOWER && skillBar != null)
			{
				atkerSelector.SetEnable(false);
			}


			int w = 0;
			// A single defence grid, MAP_WIDTH by 3, indexed [wave, slot].
			deferCache = new IBattleUnit[1][,];
			deferCache[0] = new IBattleUnit[MAP_WIDTH, 3];

			UnitData[] defenceUDs = defencer.GetAllUnitData();

			//创建防守方
			for (int i = 0; i < defencer.getWaveCount(); i++)
			{
				UnitData[] waveData = defencer.getWave(i);

				for (int j = 0; j < waveData.Length; j++)
				{
					if (waveData[j] != null)
					{
						var temp = unitFactory.createBattleUnit(waveData[j], createCounter.onCreateOver, skillFactory, defenceUDs);
						deferCache[0][i, j] = temp;
						
						temp.setGameSide(GameSide.defencer);
						temp.getRoot().gameObject.SetActive(false);
						temp.addObserver(skillListenner);
						w++;
					}
				}
			}

			//创建各种transform
			mapTransCache = new IBattleUnit[1][,];
			// Map units keep their map [x, y] position in this grid, get no side assigned here and
			// are created with null array data.
			mapTransCache[0] = new IBattleUnit[MAP_WIDTH, MAP_HEIGHT];
			if (battleMap != null)
			{
				for (int x = 0; x < battleMap.width; x++)
				{
					for (int y = 0; y < battleMap.height; y++)
					{
						if (BattleMapHelper.getUnitData(battleMap, x, y) != null)
						{
							var temp = unitFactory.createBattleUnit(BattleMapHelper.getUnitData(battleMap, x, y), createCounter.onCreateOver, skillFactory, null);

							mapTransCache[0][x, y] = temp;
							temp.getRoot().gameObject.SetActive(false);
							temp.addObserver(skillListenner);
						}
					}
				}
			}

			// The BATTLE_IN state differs by mode. Each state receives the caches, the shared
			// active set and CurrentScene, which is passed by value as it stands now.
			if (mode == BattleMode.BATTLE_PVP)
			{
				statePool[(int)GameBattleState.BATTLE_SWITCH_SCENE] = new SwitchSceneState(this, scene, plane, atkerCache, sceneSwitchDistance * 1.2f, 0.16f);
				statePool[(int)GameBattleState.BATTLE_IN] = new InPVPState(atkerCache, deferCache, mapTransCache, attackerWave, defenceWave,
					battleEnvironment,arenaUI,CurrentScene, new int[] { MAP_WIDTH, MAP_HEIGHT }, LINE_COUNT, this, activeUnits, plane, turn);
				statePool[(int)GameBattleState.BATTLE_CHECK_OUT] = new CheckOutState();
			}
			else if (mode == BattleMode.BATTLE_TOWER)
			{
				statePool[(int)GameBattleState.BATTLE_SWITCH_SCENE] = new SwitchSceneState(this, scene, plane, atkerCache, sceneSwitchDistance * 1.2f, 0.16f);
				statePool[(int)GameBattleState.BATTLE_IN] = new TowerState(atkerCache, deferCache, mapTransCache, attackerWave, defenceWave,
					battleEnvironment, arenaUI, CurrentScene, new int[] { MAP_WIDTH, MAP_HEIGHT }, LINE_COUNT, this, activeUnits, plane, turn);
				statePool[(int)GameBattleState.BATTLE_CHECK_OUT] = new CheckOutState();
			}
		}

		/// <summary>
		/// Sets up a PvP battle without a map.
		/// </summary>
		public void Init(WaveList attacker, WaveList defencer, Action battleInitOver)
		{
			Init(attacker, defencer, null, battleInitOver, BattleMode.BATTLE_PVP);
		}

		/// <summary>
		/// Ignores indexes outside attackerHeroes and empty slots; otherwise it dispatches a
		/// user-click event that carries the hero through the environment.
		/// </summary>
		private void OnSkillClick(int i)
		{
			var evt = new GameEvent(EventConstants.EVT_USERCLICK);
			if (attackerHeroes != null && i >= 0 && i < attackerHeroes.Length && attackerHeroes[i] != null)
			{
				evt.addArgs(attackerHeroes[i]);
				battleEnvironment.dispatchEvent(evt);
			}
		}

		/// <summary>
		/// Does nothing until changeState has selected a non-null state.
		/// </summary>
		public void Update()
		{
			if (currentState != null)
			{
				currentState.Update();
			}
		}

		/// <summary>
		/// Picks the line of the first live enemy, in the set's enumeration order, that is not on
		/// BattleLine.ALL, or MIDDLE when there is none. It returns the world point of that line's
		/// band at column 0 for attackers or at the last column for defenders. Row width*line+1 is
		/// the band's middle row, so with 3-row bands, a line value of 2 gives row 7.
		/// </summary>
		public Vector3 getPointToSwitch(GameSide side, out BattleLine lineSwitchTo)
		{
			var unitsAtkable = activeUnits.Where(unit => unit.getGameSide() != side && unit.line != BattleLine.ALL).Where(unit => unit.getHP() > 0).Select(unit => unit.line);
			BattleLine choice = BattleLine.MIDDLE;
			if (unitsAtkable.Count() > 0)
			{
				choice = unitsAtkable.ElementAt(0);
			}
			lineSwitchTo = choice;
			int width = BattleConstants.MAP_HEIGHT / LINE_COUNT;
			return Point2Vector(new float[] { (side == GameSide.attacker) ? 0 : BattleConstants.MAP_WIDTH - 1, width * (int)choice + 1 });
		}

		private void OnCreateOver()
		{
		}
		private void AtkerCacheOver()
		{
		}
		private void DefenceCacheOver()
		{
		}

		/// <summary>
		/// Removes units with HP at or below zero from the shared set and returns that set itself,
		/// so callers see the pruned live set.
		/// </summary>
		public HashSet<IBattleUnit> GetActiveBattleUnit()
		{
			activeUnits.RemoveWhere(u => u.getHP() <= 0);
			return activeUnits;
		}

		/// <summary>
		/// Exits the current state before entering the pooled one; if that slot was never filled,
		/// no state is left active.
		/// </summary>
		public void changeState(GameBattleState state)
		{
			int battleEvent = (int)state;
			if (currentState != null)
			{
				currentState.exitState();
			}
			currentState = statePool[battleEvent];
			if (currentState != null)
			{
				currentState.enterState();
			}
		}

		/// <summary>
		/// Returns the map unit grid for the scene index held in CurrentScene.
		/// </summary>
		public IBattleUnit[,] GetCurretMapUnits()
		{
			return mapTransCache[CurrentScene];
		}

		public int getTurn()
		{
			return turn.TotalTurn;
		}

		/// <summary>
		/// PvE setup over a sequence of maps with no defence waves, so only the attackers and the
		/// occupied cells of every map count toward the creation total. Attacker skills start
		/// disabled while the defending selector is enabled.
		/// </summary>
		public void Init(WaveList attacker, BattleMap[] maps, Action battleInitOver)
		{
			GeneralModelFactory.getInstance().StartBatch();
			InitPathFinder();

			attackerWave = attacker;

			defenceWave = new WaveList[0];
			attackerAttrPair = FormationHelpers.GetAmplifierOfFormation(SourceCache<FormationSource>.GetSource(attacker.formationID));

			atkerSelector = new RandomSkillSelector();
			deferSelector = new RandomSkillSelector();

			var skillFactory = new Factory.LineBattleSkillFactory(atkerFuryRecorder, defencerFuryRecorder, atkerSelector, deferSelector);
            var unitFactory = new Factory.LineBattlePVEFactory();

			atkerSelector.SetEnable(false);
			deferSelector.SetEnable(true);
			GameManager.getInstance().setSkillFactory(skillFactory);

			var modelFactory = GeneralModelFactory.getInstance();

			atkerCache = new IBattleUnit[3, 3];
			int waveCount = 0;
			foreach (WaveList list in defenceWave)
				waveCount += list.getTotalCount();
			foreach (BattleMap map in maps)
			{
				for (int x = 0; x < map.width; x++)
				{
					for (int y = 0; y < map.height; y++)
					{
						if (BattleMapHelper.getUnitData(map, x, y) != null)
						{
							waveCount++;
						}
					}
				}
			}
			CreateOverCounter createCounter = new CreateOverCounter(attacker.getTotalCount() + waveCount, battleInitOver, this);
			HeroUnitModel[] atkerHero = new HeroUnitModel[attacker.getTotalCount()];
			UnitData[] attackArrayData = attacker.GetAllUnitData();//处理属效克制
			// Every attacker wave is read here and placed into atkerCache by [wave, slot].
			int k = 0;
			//创建攻击方
			for (int i = 0; i < attacker.getWaveCount(); i++)
			{
				UnitData[] waveData = attacker.getWave(i);
				for (int j = 0; j < waveData.Length; j++)
				{
					if (waveData[j] != null)
					{
                        var temp =unitFactory.createBattleUnit(waveData[j], createCounter.onCreateOver, skillFactory, attackArrayData);

						atkerCache[i, j] = temp;
						temp.setGameSide(GameSide.attacker);
						temp.getRoot().gameObject.SetActive(false);
						atkerHero[k] = (HeroUnitModel)temp;
						temp.addObserver(skillListenner);
						k++;
					}
				}
			}
			attackerHeroes = atkerHero;
			skillBar.SetResponse(OnSkillClick);
			skillBar.SetBattleUnit(atkerHero);
			skillBar.SetSelector(atkerSelector);

			//dever数组为0
			deferCache = new IBattleUnit[maps.Length][,];
			// This loop runs over defenceWave, which is empty here, so the per-map entries of
			// deferCache stay null.
			for (int j = 0; j < defenceWave.Length; j++)
			{
				deferCache[j] = new IBattleUnit[0, 0];
			}
			//创建各种transform
			mapTransCache = new IBattleUnit[maps.Length][,];

			int i1 = 0;
			// Each map gets its own grid of BattleConstants size, stored in map order, and that
			// order is the scene index used by GetCurretMapUnits.
			foreach (BattleMap map in maps)
			{
				mapTransCache[i1] = new IBattleUnit[BattleConstants.MAP_WIDTH, BattleConstants.MAP_HEIGHT];
				for (int x = 0; x < map.width; x++)
				{
					for (int y = 0; y < map.height; y++)
					{
						UnitData data = BattleMapHelper.getUnitData(map, x, y);
						if (data != null)
						{
                            var temp =unitFactory.createBattleUnit(data, createCounter.onCreateOver,skillFactory, null);

							mapTransCache[i1][x, y] = temp;

							temp.getRoot().gameObject.SetActive(false);
							temp.addObserver(skillListenner);
						}
					}
				}
				i1++;
			}

			// Uses the same switch and check-out states as the other modes, with InBattleState for
			// the fight.
			statePool[(int)GameBattleState.BATTLE_SWITCH_SCENE] = new SwitchSceneState(this, scene, plane, atkerCache, sceneSwitchDistance * 1.2f, 0.16f);
			statePool[(int)GameBattleState.BATTLE_IN] = new InBattleState(atkerCache, deferCache, mapTransCache, attackerWave, defenceWave,
				battleEnvironment, arenaUI,CurrentScene, new int[] { MAP_WIDTH, MAP_HEIGHT }, LINE_COUNT, this, activeUnits, plane, turn);
			statePool[(int)GameBattleState.BATTLE_CHECK_OUT] = new CheckOutState();
		}
	}
}
