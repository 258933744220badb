/*
 * Runs the active phase of a lane battle as a state of BattleManager. enterState lays out the
 * current scene's defenders from mapTransCache, finds the boss and resets the wave counters. Once
 * the formation panel has been shown, Update ticks the timer, fury and turns, and releases timed
 * waves of units from atkerCache and deferCache onto the plane. Every CHECK_PERIOD turns, or when
 * time runs out, CheckBattleEnd decides whether to move to the next scene, report a win, or offer
 * a revive. Results are sent to the server and resent until OnResultCommitted arrives through
 * ClientNotifier; exitState destroys the scene's defenders and stages the next scene's.
 */
using UnityEngine;
using System.Collections.Generic;
using model;
using System.Linq;
using System;
using COTK.Models;
using utils;
using COTK.Models.Enumerations;
using COTK.Helpers;
using DrasaNia.Framework;
using CYMEZO.Game;
using CYMEZO.Scene;
using CYMEZO.UIData;
using COTK.IntroImpl;

namespace COTK.Controllers.LineBattle
{
    /// <summary>
    /// 战斗正常进行阶段的state
    /// </summary>
    public class InBattleState : IBattleManagerState
    {
        #region 变量
        /// <summary>
        /// 己方角色
        /// </summary>
        protected IBattleUnit[,] atkerCache;

        /// <summary>
        /// 敌方角色，敌方是3批玩
        /// </summary>
        protected IBattleUnit[][,] deferCache;
        /// <summary>
        /// Holds one nullable scale per atkerCache slot and has the same shape. enterState applies
        /// only entries that hold a value, and exitState refreshes only entries that already hold
        /// one.
        /// </summary>
        protected Vector3?[,] atkerScaleCache;

        /// <summary>
        /// 己方出兵
        /// </summary>
        protected WaveList attackerWave;

        /// <summary>
        /// 敌方出兵
        /// </summary>
        protected WaveList[] defenceWave;

        /// <summary>
        /// 战斗环境
        /// </summary>
        protected BattleEnvironment battleEnv;

        /// <summary>
        /// 当前关卡
        /// </summary>
        protected int currentScene;

        /// <summary>
        /// 战场高度
        /// </summary>
        protected readonly int MAP_HEIGHT;

        /// <summary>
        /// 战场宽度
        /// </summary>
        protected readonly int MAP_WIDTH;

        /// <summary>
        /// 行数
        /// </summary>
        protected readonly int LINE_COUNT;

        /// <summary>
        /// 战斗管理器
        /// </summary>
        protected BattleManager battleMgr;

        /// <summary>
        /// 战场的plane
        /// </summary>
        protected Transform plane;

        /// <summary>
        /// 活动中的战斗角色
        /// </summary>
        protected HashSet<IBattleUnit> activeUnits;

        /// <summary>
        /// 敌方战斗单位
        /// </summary>
        protected IBattleUnit[][,] mapTransCache;

        /// <summary>
        /// 己方出兵完成量
        /// </summary>
        protected int currentAtkerWave;

        /// <summary>
        /// 敌方出兵完成量
        /// </summary>
        protected int currentDeferWave;

        /// <summary>
        /// 战斗界面ui
        /// </summary>
        protected UIArena arenaUI;

        /// <summary>
        /// 敌方阵营大将
        /// </summary>
        protected IBattleUnit defencerBoss;

        /// <summary>
        /// 时间剩余
        /// </summary>
        protected int timeLeft;

        /// <summary>
        /// 战场初始化完成
        /// </summary>
        protected bool battleInited;

        /// <summary>
        /// 己方进攻完毕
        /// </summary>
        protected bool attackerEnd;

        /// <summary>
        /// 回合管理
        /// </summary>
        protected Turn turn;
        /// <summary>
        /// CheckBattleEnd evaluates the outcome only when the total turn count is a multiple of
        /// this value, for example on turns 10, 20 and 30, unless time has run out.
        /// </summary>
        protected static readonly int CHECK_PERIOD = 10;
        /// <summary>
        /// Distance outside the map edge at which wave units appear: attackers at x = -3 and
        /// defenders at MAP_WIDTH + 3.
        /// </summary>
        protected static readonly int PREPARE_DISTANCE = 3;
        /// <summary>
        /// Smallest gap along the first Point2Vector coordinate that ForEachMapTrans keeps between
        /// consecutive defenders in the same lane group.
        /// </summary>
        protected static readonly float MIN_DISTANCE = 1.75f;

        /// <summary>
        /// 场景结束，已经进行跳转
        /// </summary>
        protected bool sceneEnd;
        /// <summary>
        /// Gates all of Update: until the formation panel closes, or is skipped, no timer, fury,
        /// turn or wave processing runs.
        /// </summary>
        protected bool FormationShowed;

        /// <summary>
        /// 敌方当前的怒气值记录
        /// </summary>
        protected int enemyFuryRecorder;
        /// <summary>
        /// Stays null until InformResult sets Win or Lose. OnResultCommitted later compares it to
        /// choose the win or lose flow.
        /// </summary>
        protected BattleResultStatus? status;
        /// <summary>
        /// Computed in InformResult. ConfirmLose passes its current value as the surviving count.
        /// </summary>
        protected int starLevel;
        /// <summary>
        /// Set only by OnResultCommitted. While it is false, InformResult() resends the result
        /// every 15 seconds.
        /// </summary>
        protected bool battleResultInformed;
        #endregion

        /// <summary>
        /// mapSize[0] is the width and mapSize[1] the height. The scale cache is allocated only
        /// when atkerCache is non-null, and every entry starts empty.
        /// </summary>
        public InBattleState(IBattleUnit[,] atkerCache,
            IBattleUnit[][,] deferCache,
            IBattleUnit[][,] mapTransCache,
            WaveList attackerWave,
            WaveList[] defenceWave,
            BattleEnvironment battleEnv,
            UIArena arena,
            int currentScene,
            int[] mapSize,
            int lineCount,
            BattleManager btlMgr,
            HashSet<IBattleUnit> activeUnits,
            Transform plane,
            Turn turn)
        {
            this.atkerCache = atkerCache;
            this.deferCache = deferCache;
            this.attackerWave = attackerWave;
            this.defenceWave = defenceWave;
            this.battleEnv = battleEnv;
            this.currentScene = currentScene;
            this.battleMgr = btlMgr;
            this.mapTransCache = mapTransCache;
            this.MAP_WIDTH = mapSize[0];
            this.MAP_HEIGHT = mapSize[1];
            this.LINE_COUNT = lineCount;
            this.plane = plane;
            this.activeUnits = activeUnits;
            this.turn = turn;

            this.sceneEnd = false;
            this.arenaUI = arena;

            if (atkerCache != null)
            {
                int m = atkerCache.GetLength(0);
                int n = atkerCache.GetLength(1);
                atkerScaleCache = new Vector3?[m, n];
            }
        }


        #region 方法
        //计算时间格式化
        private String ParseTime(int timeLeft)
        {
            // Integer minutes and zero-padded seconds. For example, 125 gives minute 2 and second
            // 5, returned as "2:05"; 600 gives "10:00".
            int minute = (int)(timeLeft / 60f);
            int second = timeLeft % 60;
            String strSecond = second.ToString();
            if (second < 10)
            {
                strSecond = string.Format("0{0}", second);
            }
            return minute.ToString() + ":" + strSecond;
        }

        /// <summary>
        /// 检测单位是否大将
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        protected virtual bool IsBoss(IBattleUnit unit)
        {
            // A null unit counts as not a boss. Only the unit type decides, not HP.
            if (unit != null && unit.Data.unitType == BattleUnitType.BOSS)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 更新该状态
        /// </summary>
        public virtual void Update()
        {
            // sceneEnd stops all updates once a scene has been won or lost, until enterState or
            // DoRevive clears it.
            if (!sceneEnd)
            {
                if (FormationShowed)
                {
                    // The remaining time is read from the environment and truncated to whole
                    // seconds. It is cached in timeLeft so CheckBattleEnd can detect the timeout.
                    int timeleft = (int)GameManager.getInstance().battleManager.battleEnvironment.TimeLeft;
                    arenaUI.SetTimeLabel(ParseTime(timeleft));
                    // At 10 seconds or less the label turns red; the else branch turns it back to
                    // white, for example after a revive resets the time.
                    if (timeleft <= 10)
                    {
                        arenaUI.time.color = Color.red;
                    }
                    else
                    {
                        arenaUI.time.color = Color.white;
                    }
                    timeLeft = timeleft;
                    // Each side's fury recorder is ticked only if the manager has one for that
                    // side.
                    if (battleMgr.GetFuryRecorder(GameSide.attacker) != null)
                    {
                        battleMgr.GetFuryRecorder(GameSide.attacker).FixedUpdate();
                    }
                    if (battleMgr.GetFuryRecorder(GameSide.defencer) != null)
                    {
                        battleMgr.GetFuryRecorder(GameSide.defencer).FixedUpdate();
                    }

                    // The turn is advanced before the wave checks so the spawn comparisons below
                    // use this frame's SceneLocalTurn.
                    turn.UpdateTurn();
                    AttrModifierPair[] attrModifierPairs = GameManager.getInstance().battleManager.GetAttributeModifiers(GameSide.attacker);
                    // At most one attacker wave is released per Update, when the scene-local turn
                    // passes the time of wave currentAtkerWave. The first index of atkerCache is
                    // that wave number.
                    if (turn.SceneLocalTurn > attackerWave.getWaveTime(currentAtkerWave))
                    {
                        //设置第n批出兵
                        UnitData[] waveData = attackerWave.getWave(currentAtkerWave);
                        for (int zpos = 0; zpos < waveData.Length; zpos++)
                        {
                            // Each lane gets an integer block of the map height, and the unit
                            // starts one row into its block. For example, MAP_HEIGHT 9 and
                            // LINE_COUNT 3 give blockZ 3, so lanes 0, 1 and 2 start at z = 1, 4
                            // and 7.
                            int blockZ = MAP_HEIGHT / LINE_COUNT;
                            int startZ = (blockZ) * zpos + 1;
                            // Empty slots and units with no HP are skipped, so after a revive only
                            // healed heroes come back.
                            if (atkerCache[currentAtkerWave, zpos] != null
                                && atkerCache[currentAtkerWave, zpos].getHP() > 0)
                            {
                                Vector3 initPos = Vector3.zero;
                                // The side the unit reports picks the edge: the attacker side
                                // enters from the left, just outside x = 0, and the other side
                                // from the right, beyond MAP_WIDTH.
                                if (atkerCache[currentAtkerWave, zpos].getGameSide() == GameSide.attacker)//判断是己方还是敌方
                                {
                                    initPos = GameManager.getInstance().getPathFinder().Point2Vector(new float[] { -PREPARE_DISTANCE, startZ });
                                }
                                else
                                {
                                    initPos = GameManager.getInstance().getPathFinder().Point2Vector(new float[] { MAP_WIDTH + PREPARE_DISTANCE, startZ });
                                }
                                atkerCache[currentAtkerWave, zpos].getController().setActive(true);
                                // The lane is the BattleLine enum value at position zpos in
                                // declaration order, so the wave's slot index must fit the number
                                // of enum values.
                                atkerCache[currentAtkerWave, zpos].line = (BattleLine)Enum.GetValues(typeof(BattleLine)).GetValue(zpos);
                                atkerCache[currentAtkerWave, zpos].getRoot().position = initPos;
                                atkerCache[currentAtkerWave, zpos].getRoot().parent = plane;
                                atkerCache[currentAtkerWave, zpos].getRoot().gameObject.SetActive(true);
                                atkerCache[currentAtkerWave, zpos].getBattleUnitRenderer().SetVisible(true);
                                // The controller is registered with the environment and the unit
                                // is added to activeUnits. This lets it take part in the fight and
                                // be reset or cleaned up by CheckBattleEnd and DoRevive.
                                battleEnv.addBattleUnitController(atkerCache[currentAtkerWave, zpos].getController());
                                atkerCache[currentAtkerWave, zpos].setState(BattleUnitState.READY, false);
                                activeUnits.Add(atkerCache[currentAtkerWave, zpos]);

                                //出生事件
                                if (FormationShowed)
                                {
                                    GameEvent bornEvt = new GameEvent(EventConstants.EVT_OWNER_ENTERMAP);
                                    atkerCache[currentAtkerWave, zpos].NotifyAll(bornEvt);
                                }
                            }
                        }

                        // The wave counter advances even if every slot in the wave was empty or
                        // dead. attackerEnd records that no later attacker wave has units, which
                        // the defeat check requires.
                        this.currentAtkerWave++;
                        if (attackerWave.IsRestEmpty(currentAtkerWave))
                        {
                            this.attackerEnd = true;
                        }
                    }

                    //设置敌方出兵
                    if (currentScene < defenceWave.Length && turn.SceneLocalTurn > defenceWave[currentScene].getWaveTime(currentDeferWave))
                    {
                        UnitData[] waveData = defenceWave[currentScene].getWave(currentDeferWave);
                        for (int zpos = 0; zpos < waveData.Length; zpos++)
                        {
                            int blockZ = MAP_HEIGHT / LINE_COUNT;
                            int startZ = (blockZ) * zpos + 1;
                            if (deferCache[currentScene][currentDeferWave, zpos] != null
                                && deferCache[currentScene][currentDeferWave, zpos].getHP() > 0)
                            {
                                Vector3 initPos = Vector3.zero;
                                if (deferCache[currentScene][currentDeferWave, zpos].getGameSide() == GameSide.attacker)//判断是己方还是敌方
                                {
                                    initPos = GameManager.getInstance().getPathFinder().Point2Vector(new float[] { -PREPARE_DISTANCE, startZ });
                                }
                                else
                                {
                                    initPos = GameManager.getInstance().getPathFinder().Point2Vector(new float[] { MAP_WIDTH + PREPARE_DISTANCE, startZ });
                                }
                                deferCache[currentScene][currentDeferWave, zpos].line = (BattleLine)Enum.GetValues(typeof(BattleLine)).GetValue(zpos);
                                deferCache[currentScene][currentDeferWave, zpos].getRoot().position = initPos;
                                deferCache[currentScene][currentDeferWave, zpos].getRoot().parent = plane;
                                deferCache[currentScene][currentDeferWave, zpos].getRoot().gameObject.SetActive(true);
                                deferCache[currentScene][currentDeferWave, zpos].getBattleUnitRenderer().SetVisible(true);
                                battleEnv.addBattleUnitController(deferCache[currentScene][currentDeferWave, zpos].getController());
                                deferCache[currentScene][currentDeferWave, zpos].setState(BattleUnitState.READY, false);
                                activeUnits.Add(deferCache[currentScene][currentDeferWave, zpos]);

                                //出生事件
                                if (FormationShowed)
                                {
                                    GameEvent bornEvt = new GameEvent(EventConstants.EVT_OWNER_ENTERMAP);
                                    deferCache[currentScene][currentDeferWave, zpos].NotifyAll(bornEvt);
                                }
                            }
                        }

                        // Unlike the attacker path, there is no end flag here; defender waves only
                        // move the counter on.
                        this.currentDeferWave++;
                    }
                    // Runs every frame, but CheckBattleEnd itself throttles the evaluation to
                    // every CHECK_PERIOD turns or to the timeout.
                    CheckBattleEnd();
                }
            }
        }

        /// <summary>
        /// Called when a scene is won. The defender fury is saved into enemyFuryRecorder and
        /// zeroed; enterState restores it when it is non-zero. Surviving defenders of the scene are
        /// then reactivated and set walking.
        /// </summary>
        private void ResetAllEnemy()
        {
            //获取保存在怒气管理器中的储存值
            enemyFuryRecorder = GameManager.getInstance().battleManager.GetFuryRecorder(GameSide.defencer).getCurrentFury();
            //将守方的怒气值暂时设置为0
            GameManager.getInstance().battleManager.GetFuryRecorder(GameSide.defencer).SetFury(0);

            for (int zPos = 0; zPos < mapTransCache[currentScene].GetLength(0); zPos++)
            {
                for (int xPos = 0; xPos < mapTransCache[currentScene].GetLength(1); xPos++)
                {
                    if (mapTransCache[currentScene][zPos, xPos] != null
                        && mapTransCache[currentScene][zPos, xPos].getHP() > 0)
                    {
                        mapTransCache[currentScene][zPos, xPos].getController().setActive(true);
                        mapTransCache[currentScene][zPos, xPos].getBattleUnitRenderer().restore();
                        mapTransCache[currentScene][zPos, xPos].setState(BattleUnitState.WALK, true);
                    }
                }
            }
        }

        //跳转等待场景
        private void SwitchNextScene()
        {
            // Acts only when another scene follows. In that case it clears hero cooldowns, resets
            // both selectors, may show the boss warning, and changes to SWITCHING once the box
            // pull-up completes.
            if (currentScene + 1 < deferCache.Length)
            {
                foreach (var unit in activeUnits)
                {
                    if (unit is HeroUnitModel)
                    {
                        HeroUnitModel heroUnit = (HeroUnitModel)unit;
                        heroUnit.ClearCDTime();
                    }
                }
                GameManager.getInstance().battleManager.atkerSelector.Reset();
                GameManager.getInstance().battleManager.deferSelector.Reset();
                CheckBossBattle();
                GameManager.getInstance().battleManager.BoxManager.PullUpAllBoxes(delegate
                {
                    arenaUI.SetNextTriVisible(false);
                    // After the switch, cancelling auto mode only re-enables the selector,
                    // replacing the NoAutoWithSwitch callback set in CheckBattleEnd.
                    arenaUI.SetNoAutoCallBack(NoAuto);
                    battleMgr.changeState(GameBattleState.SWITCHING);
                }
                );
            }
        }

        /// <summary>
        /// Reports a win with the number of surviving attackers; subclasses may override it.
        /// </summary>
        virtual protected void ConfirmWin(int surviveCount)
        {
            InformResult(true, surviveCount);
        }

        //重新挑战
        private void FightAgain()
        {
            // Reads the campaign's energy cost. When the gamer lacks energy, a choice box is shown
            // whose confirm action is ConfirmLose.
            CampaignSource source = SourceCache<CampaignSource>.GetSource(LocalCache.battleData.CampaignID);
            int energyNeed = source.CostEnergy;
            if (LocalCache.Gamer.Energy < energyNeed)
            {
                MessageBoxManager.getInstance().Choose(String.Empty, TxtConstants.TXT_ENEGYNOTENOUGH, TxtConstants.TXT_CONFIRM, TxtConstants.TXT_CONTINUE, ConfirmLose, null, null, 0);
            }
        }

        //通知战斗结果
        protected void InformResult(bool hasWin, int surviveCount)
        {
            // status is set first because OnResultCommitted relies on it after the server answers.
            if (hasWin)
            {
                this.status = BattleResultStatus.Win;
            }
            else
            {
                this.status = BattleResultStatus.Lose;
            }

            LocalCache.battleData.battleResult.ResultStatus = status.Value;
            // Revive times are the sum of paid and coupon revives; the paid count is also stored
            // separately.
            LocalCache.battleData.battleResult.ReviveTimes = LocalCache.battleData.rmbReviveTimes + LocalCache.battleData.couponReviveTimes;
            LocalCache.battleData.battleResult.RMBReviveTimes = LocalCache.battleData.rmbReviveTimes;
            //计算星级
            starLevel = 3 - (LocalCache.battleData.HeroCount - surviveCount);
            if (LocalCache.battleData.battleResult.ReviveTimes > 0)
            {
                starLevel = 1;
            }
            starLevel = (starLevel <= 1 ? 1 : starLevel);
            // The star level is written to the result only on a win.
            if (hasWin)
            {
                LocalCache.battleData.battleResult.StarLevel = starLevel;
            }

            // Binding registers this instance with ClientNotifier so the Observer-tagged handlers
            // below receive events. OnResultCommitted and DoRevive unbind it.
            ClientNotifier.Instance().Bind<InBattleState>(this);
            InformResult();
        }

        /// <summary>
        /// Sends the stored result and schedules itself again after 15 seconds. This repeats until
        /// OnResultCommitted sets battleResultInformed.
        /// </summary>
        protected virtual void InformResult()
        {
            if (!battleResultInformed)
            {
                WaitingManager.getInstance().StartConnecting();
                DataSender.InformResult(LocalCache.battleData.battleResult);
                global::model.GameManager.getInstance().battleManager.battleEnvironment.InvokeLater(InformResult, 15.0f);
            }
        }

        [COTK.Observer(NotifyType.GamerGainExp)]
        public void onGamerGainExp(GameEvent evt)
        {
            // The first event argument is the number of levels gained. Zero or a negative value
            // means no level-up, so nothing is shown.
            int upped = (int)evt.getArgs()[0];
            if (upped <= 0)
            {
                return;
            }
            AudioManager.getInstance().PlaySound(AudioConstants.SOUND_PLAYERLEVELUP, false);

            // Each entry is formatted as "old->new", with the new value wrapped in green color
            // tags for the popup.
            int old = LocalCache.Gamer.Level - upped;
            //提示文字，准备数组
            List<object> data = new List<object>();
            //等级
            data.Add(old + "->[00ff00]" + LocalCache.Gamer.Level + "[-]");
            //回复体力
            int restore_energy = CYMEZO.Game.Calculation.Instance().GetGamerLevelUpRestoreEnergy(LocalCache.Gamer.Level - upped, LocalCache.Gamer.Level);
            // The energy before leveling is taken as the current energy minus the energy granted
            // for the levels gained.
            data.Add((LocalCache.Gamer.Energy - restore_energy) + "->[00ff00]" + LocalCache.Gamer.Energy + "[-]");
            //体力上限
            data.Add(CYMEZO.Game.Calculation.Instance().GetMaxEnergy(old) + "->[00ff00]" + CYMEZO.Game.Calculation.Instance().GetMaxEnergy(LocalCache.Gamer.Level) + "[-]");

            //升级提示
            MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopMainLevelUpControl", data, true, false);

            // Flags the UI data layer to check for unlocks caused by the new level.
            UIDataManager.getInstance().setNeedCheckLevelupUnlock(true);
        }

        [COTK.Observer(NotifyType.BattleCommited)]
        public void OnResultCommitted(GameEvent evt)
        {
            // The server has accepted the result. Unbinding stops further notifications, and
            // setting the flag ends the InformResult resend loop.
            ClientNotifier.Instance().Unbind<InBattleState>(this);
            this.battleResultInformed = true;
            WaitingManager.getInstance().StopConnecting();

            BattleDataHelper.ClearArchive(LocalCache.battleData);
            // Only normal battles wait for all boxes to be pulled up before showing the result.
            // Legend and tower battles act right away.
            if (LocalCache.battleData.battleType == BattleMode.BATTLE_NORMAL)
            {
                GameManager.getInstance().battleManager.BoxManager.PullUpAllBoxes(delegate
                {
                    if (status == BattleResultStatus.Win)
                    {
                        // If the introduction manager handles the win step, it takes over and
                        // neither statistics nor the win dialog run here.
                        if (GameManager.getInstance().introductionManager.UpdateIntro(IntroductionConstants.ON_WIN))
                        {
                            return;
                        }

                        // After a 2-second delay, statistics record the conquest plus money and
                        // experience. The balances reported are the current values plus the
                        // battle's gains.
                        GameManager.getInstance().battleManager.battleEnvironment.InvokeLater(delegate
                        {
                            StatisticTools.OnLevelConquer(LocalCache.battleData.CampaignID);
                            StatisticTools.GainVirtualCurrency("battle", BattleDataHelper.GetMoney(LocalCache.battleData), GamerHelper.GetGameValue(LocalCache.Gamer, GameValueType.Money) + BattleDataHelper.GetMoney(LocalCache.battleData), GameValueType.Money);
                            StatisticTools.GainVirtualCurrency("battle", BattleDataHelper.GetExp(LocalCache.battleData), LocalCache.Gamer.Exp + BattleDataHelper.GetExp(LocalCache.battleData), GameValueType.Exp);
                            // The win dialog receives a return-to-farm action, FightAgain, the
                            // loot list, money, experience and the star level.
                            battleMgr.getResultUIManager().OpenWinDialog(
                                delegate
                                {
                                    SceneManager.getInstence().loadScene(SceneType.FARM);
                                }, FightAgain,
                            LocalCache.battleData.loots,
                                BattleDataHelper.GetMoney(LocalCache.battleData),
                                BattleDataHelper.GetExp(LocalCache.battleData),
                                this.starLevel);
                        }
                        , 2.0f);
                    }
                    else
                    {
                        // On a loss, an introduction step replaces the failure statistics and the
                        // return to the farm.
                        if (GameManager.getInstance().introductionManager.UpdateIntro(IntroductionConstants.ON_LOSE))
                        {
                            //不操作
                        }
                        else
                        {
                            StatisticTools.OnLevelFailed(LocalCache.battleData.CampaignID);

                            BattleOver();
                        }
                    }

                }
            );
            }
            else if (LocalCache.battleData.battleType == BattleMode.BATTLE_LEGEND)
            {
                // Legend and tower battles use the same win dialog, and a loss goes straight to
                // BattleOver.
                if (status == BattleResultStatus.Win)
                {
                    battleMgr.getResultUIManager().OpenLegendWinDialog(
                        delegate
                        {
                            SceneManager.getInstence().loadScene(SceneType.FARM);
                        }
                    );
                }
                else
                {
                    BattleOver();
                }
            }
            else if (LocalCache.battleData.battleType == BattleMode.BATTLE_TOWER)
            {
                if (status == BattleResultStatus.Win)
                {
                    battleMgr.getResultUIManager().OpenLegendWinDialog(
                        delegate
                        {
                            SceneManager.getInstence().loadScene(SceneType.FARM);
                        }
                    );
                }
                else
                {
                    BattleOver();
                }
            }
        }

        /// <summary>
        /// Default end of battle: load the farm scene. Subclasses may override it.
        /// </summary>
        protected virtual void BattleOver()
        {
            SceneManager.getInstence().loadScene(SceneType.FARM);
        }
        #endregion

        /// <summary>
        /// Sends a loss, using the current starLevel as the survivor count. The star result is not
        /// stored for losses.
        /// </summary>
        virtual protected void ConfirmLose(object[] args = null)
        {
            InformResult(false, starLevel);
        }

        #region 过关管理和计算相关

        private void RMBReviveAll()
        {
            // The price rises with each paid revive: the first needs REVIVE_COST, the second 2 ×
            // REVIVE_COST, and so on. The counter is raised only when the balance covers it.
            if (LocalCache.Gamer.RMB >= BattleConstants.REVIVE_COST * (LocalCache.battleData.rmbReviveTimes + 1))
            {
                LocalCache.battleData.rmbReviveTimes++;
                DoRevive();
            }
            else
            {
                this.ShowNotEnoughRMBToRevive();
            }
        }

        private void CouponReviveAll()
        {
            // Coupon revives are counted separately from paid ones, but both add to the revive
            // count that forces one star.
            LocalCache.battleData.couponReviveTimes++;
            DoRevive();
        }

        private void ShowNotEnoughRMBToRevive()
        {
            MessageBoxManager.getInstance().Choose(string.Empty, TxtConstants.TXT_NOTENOUGHRMB, TxtConstants.TXT_CONFIRM, string.Empty, null, null, null, 1);
        }

        //自动战斗
        private void NoAutoWithSwitch()
        {
            // Used as the no-auto callback while a cleared scene waits: it switches scene, then
            // re-enables the attacker selector if one exists.
            SwitchNextScene();
            if (GameManager.getInstance().battleManager.atkerSelector != null)
                GameManager.getInstance().battleManager.atkerSelector.SetEnable(true);
        }

        //放弃自动战斗
        private void NoAuto()
        {
            if (GameManager.getInstance().battleManager.atkerSelector != null)
                GameManager.getInstance().battleManager.atkerSelector.SetEnable(true);
        }

        /// <summary>
        /// Counts living attackers across every wave and lane slot in atkerCache.
        /// </summary>
        virtual protected int CalculateRestAlien()
        {
            return BattleUnitHelpers.GetAliveCount(atkerCache);
        }

        /// <summary>
        /// Only the boss counts: the result is 1 while defencerBoss is alive and 0 otherwise. A
        /// scene with no boss therefore counts as cleared once attackers are alive at a check.
        /// </summary>
        virtual protected int CalculateRestEnemy()
        {
            int bossLeft = 0;
            if (defencerBoss != null && defencerBoss.getHP() > 0)
            {
                bossLeft = 1;
            }

            return bossLeft;
        }

        //检测战斗结束
        virtual public void CheckBattleEnd()
        {
            // The outcome is checked on every CHECK_PERIOD-th total turn, or on any frame once the
            // timer reaches zero.
            if (turn.TotalTurn % CHECK_PERIOD == 0 || timeLeft <= 0)
            {
                int aliveCount = this.CalculateRestAlien();
                int livedBoss = this.CalculateRestEnemy();

                // Win conditions are tested first, so a timeout on a turn where the boss is dead
                // and attackers are alive still counts as a scene win.
                if (aliveCount > 0 && livedBoss == 0 && !sceneEnd)
                {
                    //某关战斗通过并切换到下一关
                    GameManager.getInstance().getSkillManager().clear(false);
                    GameManager.getInstance().getSkillManager().Pause();
                    GameManager.getInstance().battleManager.battleEnvironment.battling = false;

                    ResetAllEnemy();
                    sceneEnd = true;
                    foreach (IBattleUnit activeUnit in activeUnits)
                    {
                        activeUnit.RemoveTriggeredEffect(true);    //    Remove dynamic trigger SKILLs
                    }

                    // When more scenes follow, this is an intermediate win: heroes heal and the
                    // switch waits for input or a timer. Otherwise the whole battle is won.
                    if (currentScene + 1 < deferCache.Length)
                    {
                        //战胜某一场景
                        GameEvent conquerEvt = new GameEvent(EventConstants.BATTLE_SCENE_CONQUER);
                        conquerEvt.addArgs(GameSide.attacker);
                        this.battleEnv.dispatchEvent(conquerEvt);
                        GameManager.getInstance().battleManager.skillBar.SetEnable(false);
                        GameManager.getInstance().battleManager.skillBar.SetFocusEnable(false);
                        //可以切换到下一关
                        arenaUI.SetNextTriVisible(true);

                        //回合结束加血
                        for (int m = 0; m < atkerCache.GetLength(0); m++)
                        {
                            for (int n = 0; n < atkerCache.GetLength(1); n++)
                            {
                                if (atkerCache[m, n] != null && atkerCache[m, n] is HeroUnitModel)
                                {
                                    HeroUnitModel hero = (HeroUnitModel)atkerCache[m, n];
                                    hero.idleTime = 0.0f;
                                    if (hero.character.hp > 0)
                                    {
                                        hero.character.hp += (hero.character.Recover);
                                    }
                                }
                            }
                        }

                        // With the attacker selector disabled, the next button and the no-auto
                        // button wait for the player. With it enabled, the scene switches on its
                        // own after 1.5 seconds.
                        if (!GameManager.getInstance().battleManager.atkerSelector.IsEnable())
                        {
                            //自动战斗
                            arenaUI.SetNextCallBack(SwitchNextScene);
                            arenaUI.SetNoAutoCallBack(NoAutoWithSwitch);
                            GameManager.getInstance().introductionManager.UpdateIntro(IntroductionConstants.ON_SCENE_CONQUER);
                        }
                        else
                        {
                            arenaUI.SetNextCallBack(null);
                            global::model.GameManager.getInstance().battleManager.battleEnvironment.InvokeLater(delegate
                            {
                                SwitchNextScene();
                            }, 1.5f);
                        }
                    }
                    else
                    {
                        GameEvent targetEvt = new GameEvent(EventConstants.BATTLE_WIN);
                        targetEvt.addArgs(GameSide.attacker);
                        this.battleEnv.dispatchEvent(targetEvt);
                        GameManager.getInstance().battleManager.skillBar.SetFocusEnable(false);
                        GameManager.getInstance().battleManager.skillBar.SetEnable(false);
                        // If an introduction step handles the final win, ConfirmWin is skipped and
                        // no result is sent here.
                        if (!GameManager.getInstance().introductionManager.UpdateIntro(IntroductionConstants.ON_WIN))
                        {
                            ConfirmWin(aliveCount);
                        }
                    }
                }
                else if ((aliveCount == 0
                    && !sceneEnd
                    && attackerEnd) || timeLeft <= 0)
                {
                    GameManager.getInstance().getSkillManager().clear(false);
                    GameManager.getInstance().getSkillManager().Pause();

                    // Survivors are frozen in IDLE both in logic and in display, so nothing keeps
                    // moving behind the lose dialog.
                    foreach (IBattleUnit activeUnit in activeUnits)
                    {
                        activeUnit.RemoveTriggeredEffect(true);    //    Remove dynamic trigger SKILLs
                        if (activeUnit.getHP() > 0)
                        {
                            activeUnit.setState(BattleUnitState.IDLE, false);
                            activeUnit.getBattleUnitRenderer().ChangeShowState(BattleUnitState.IDLE);
                        }
                    }
                    sceneEnd = true;
                    GameManager.getInstance().battleManager.skillBar.SetEnable(false);
                    GameManager.getInstance().battleManager.skillBar.SetFocusEnable(false);
                    //触发战斗失败事件
                    GameEvent loseEvt = new GameEvent(EventConstants.BATTLE_LOSE);
                    loseEvt.addArgs(GameSide.defencer);
                    this.battleEnv.dispatchEvent(loseEvt);
                    // The environment stays paused until DoRevive restores it or the scene
                    // changes.
                    battleEnv.Pause(true);
                    if (!GameManager.getInstance().introductionManager.UpdateIntro(IntroductionConstants.ON_LOSE))
                    {
                        // On a timeout the label shows 0:00 and the time-up animation plays before
                        // the lose dialog; otherwise the dialog opens directly.
                        if (timeLeft <= 0)
                        {
                            arenaUI.SetTimeLabel(ParseTime(0));
                            arenaUI.ShowTimeUp(
                            delegate
                            {
                                OpenLoseDialog();
                            }
                        );
                        }
                        else
                        {
                            OpenLoseDialog();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// After 2 seconds, normal battles get the revive dialog with coupon, paid and give-up
        /// choices, and legend battles get a final lose dialog. Other battle types open nothing
        /// here.
        /// </summary>
        protected virtual void OpenLoseDialog()
        {
            //战斗输了，可选择复活
            if (LocalCache.battleData.battleType == BattleMode.BATTLE_NORMAL)
            {

                GameManager.getInstance().battleManager.battleEnvironment.InvokeLater(
                    delegate
                    {
                        battleMgr.getResultUIManager().OpenReviveDialog(CouponReviveAll, RMBReviveAll, delegate
                        {
                            ConfirmLose();
                        });
                    }, 2.0f);
            }
            else if (LocalCache.battleData.battleType == BattleMode.BATTLE_LEGEND)
            {
                GameManager.getInstance().battleManager.battleEnvironment.InvokeLater(
                    delegate
                    {
                        battleMgr.getResultUIManager().OpenFinalLoseDialog(delegate { ConfirmLose(); });
                    }, 2.0f);
            }
        }
        #endregion

        /// <summary>
        /// Restarts the current scene for the attackers. Time, skills and the environment are
        /// restored, and sceneEnd and the attacker wave counter are reset. InitAttackers(true)
        /// heals and hides every attacker so Update releases them again in waves.
        /// </summary>
        private void DoRevive()
        {
            ResetTime();
            GameManager.getInstance().battleManager.skillBar.SetEnable(true);
            GameManager.getInstance().battleManager.skillBar.SetFocusEnable(true);
            // Unbinding here stops the pending result handlers, since the battle continues instead
            // of ending.
            ClientNotifier.Instance().Unbind<InBattleState>(this);


            #region 清空特效缓存
            foreach (global::efx.IGameEfx efx in GameManager.getInstance().getEfxManager().getEffects())
            {
                GameManager.getInstance().getEfxManager().removeEfx(efx);
            }
            #endregion

            sceneEnd = false;
            currentAtkerWave = 0;

            battleEnv.Restore();
            GameManager.getInstance().getSkillManager().Restore();

            foreach (IBattleUnit unit in activeUnits)
            {
                // Every unit that was active, defenders included, returns to READY; defenders keep
                // their current HP.
                unit.setState(BattleUnitState.READY, false);
            }
            InitAttackers(true);
        }

        /// <summary>
        /// Hides every attacker, marks it not battle-ready and deactivates its controller, so units
        /// appear only when Update spawns their wave. With revive set, HP is also refilled.
        /// </summary>
        private void InitAttackers(bool revive = false)
        {
            //活着的英雄保持原状， 死亡的英雄变成初始状态
            for (int zpos = 0; zpos < atkerCache.GetLength(0); zpos++)
            {
                for (int xpos = 0; xpos < atkerCache.GetLength(1); xpos++)
                {
                    if (atkerCache[zpos, xpos] != null)
                    {
                        atkerCache[zpos, xpos].getBattleUnitRenderer().SetVisible(false);
                        atkerCache[zpos, xpos].battleReady = false;
                        atkerCache[zpos, xpos].getController().setActive(false);

                        if (atkerCache[zpos, xpos] is HeroUnitModel)
                        {
                            HeroUnitModel hero = (HeroUnitModel)atkerCache[zpos, xpos];
                            hero.idleTime = 0.0f;
                        }

                        if (revive)
                        {
                            atkerCache[zpos, xpos].setHP(atkerCache[zpos, xpos].getTotalHP());
                        }
                    }
                }
            }
            //设置复活波次
            if (revive)
            {
                attackerWave.setBaseWave(turn.SceneLocalTurn);
            }
            else
            {
                attackerWave.setBaseWave(0);
            }
        }

        private void ResetTime()
        {
            GameManager.getInstance().battleManager.battleEnvironment.ResetTime();
        }

        /// <summary>
        /// Called when the formation panel closes. It resumes the environment, lets Update run, and
        /// sends the map-entry event to every unit already active.
        /// </summary>
        private void OnFormationShowOver()
        {
            GameManager.getInstance().battleManager.battleEnvironment.Restore();
            FormationShowed = true;
            foreach (IBattleUnit activeUnit in activeUnits)
            {
                GameEvent bornEvt = new GameEvent(EventConstants.EVT_OWNER_ENTERMAP);
                activeUnit.NotifyAll(bornEvt);
            }
        }

        #region IStateInterface
        /// <summary>
        /// 进入该状态
        /// </summary>
        public virtual void enterState()
        {
            // Marks the environment as battling again after a previous scene's win cleared the
            // flag.
            GameManager.getInstance().battleManager.battleEnvironment.battling = true;
            // Restores the defender fury that ResetAllEnemy saved and zeroed when the previous
            // scene was won.
            if (this.enemyFuryRecorder != 0)
            {
                GameManager.getInstance().battleManager.GetFuryRecorder(GameSide.defencer).SetFury(this.enemyFuryRecorder);
            }

            // Rounds are shown one-based against the number of scenes, for example "2/3" for
            // currentScene 1.
            arenaUI.SetRoundLabel(currentScene + 1, mapTransCache.Length);
            ResetTime();
            GameManager.getInstance().battleManager.skillBar.SetEnable(true);
            GameManager.getInstance().battleManager.skillBar.SetFocusEnable(true);
            // The formation panel is built only on the first scene, and only when the attacker
            // side has at least one attribute modifier; otherwise FormationShowed is set at once.
            if (currentScene == 0)
            {
                Debug.Log("print formation info");
                FormationSource source = SourceCache<FormationSource>.GetSource((int)attackerWave.formationID);
                AttrModifierPair[] attrModifierPairs = GameManager.getInstance().battleManager.GetAttributeModifiers(GameSide.attacker);
                int pairCount = attrModifierPairs.Count();

                if (pairCount > 0)
                {
                    String attrName = AttributeHelpers.GetAttributeName(attrModifierPairs[0].attrIndex);

                    String name = String.Empty;
                    String desc = String.Empty;
                    HeroUnitModel leaderHero = null;
                    // Searches the attacker heroes for a Leader skill. The break exits only the
                    // inner skill loop, so a later hero with a Leader skill replaces an earlier
                    // match.
                    foreach (var heroUnit in GameManager.getInstance().battleManager.attackerHeroes)
                    {
                        foreach (var skill in heroUnit.Data.skills)
                        {
                            SkillSource skillSource = SourceCache<SkillSource>.GetSource(skill.SkillID);
                            if (skillSource.Type == SkillType.Leader)
                            {
                                name = skillSource.Name;
                                desc = skillSource.Description;
                                leaderHero = heroUnit;
                                break;
                            }
                        }
                    }
                    COTK.LineBattle.ChainManager.InitChain(GameManager.getInstance()
                        .battleManager.attackerHeroes.ToList());

                    // Outside the tutorial, the panel opens after 0.2 seconds and FormationShowed
                    // is set when it closes. Tutorials skip it and start immediately.
                    if (!LocalCache.battleData.IsTutorial)
                    {
                        battleEnv.InvokeLater(delegate ()
                        {
                            GameManager.getInstance().introductionManager.UpdateIntro(IntroductionConstants.ON_SCENE_ENTER);
                            // Shows the formation name, the first modifier as "attribute +value%",
                            // and the leader hero with its short skill description.
                            arenaUI.ShowFormation(source.Name,
                            string.Format("{0} {1}", attrName, "+" + attrModifierPairs[0].value + "%"),
                            leaderHero,
                            name, utils.LeaderSkillDescHelper.getSimpleDesc(desc), delegate
                            {
                                OnFormationShowOver();
                            });
                            GameManager.getInstance().battleManager.battleEnvironment.Pause(false);
                        }
                        , 0.2f
                        );
                    }
                    else
                    {
                        FormationShowed = true;
                    }
                }
                else
                {
                    FormationShowed = true;
                }
            }

            plane.gameObject.SetActive(true);

            // Per-scene state is cleared before units are placed: boss, effects, end flags, the
            // active set and the path finder.
            defencerBoss = null;
            foreach (global::efx.IGameEfx efx in GameManager.getInstance().getEfxManager().getEffects())
            {
                GameManager.getInstance().getEfxManager().removeEfx(efx);
            }
            sceneEnd = false;
            arenaUI.SetNextTriVisible(false);

            activeUnits.Clear();
            attackerEnd = false;
            GameManager.getInstance().getPathFinder().Reset();
            attackerWave.setBaseWave(0);

            // Running past the last scene of mapTransCache hands control to LOSECHECKOUT instead
            // of building a scene.
            if (currentScene >= mapTransCache.GetLength(0))
            {
                battleMgr.changeState(GameBattleState.LOSECHECKOUT);
                return;
            }
            InitAttackers();

            // Each placed defender is readied, added to activeUnits and told it entered the map. A
            // failure is logged so the remaining units are still placed. The boss check sits
            // outside the try, so it runs even if setup fails.
            ForEachMapTrans(delegate (IBattleUnit btlUnit)
            {
                try
                {
                    btlUnit.setState(BattleUnitState.READY, false);
                    activeUnits.Add(btlUnit);

                    //出生事件
                    GameEvent bornEvt = new GameEvent(EventConstants.EVT_OWNER_ENTERMAP);
                    btlUnit.NotifyAll(bornEvt);
                    btlUnit.NotifyAll(new GameEvent(EventConstants.BATTLE_READY));

                    btlUnit.battleReady = true;
                    btlUnit.getBattleUnitRenderer().update();
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                }

                //检测大将
                if (IsBoss(btlUnit))
                {
                    defencerBoss = btlUnit;
                }

            }
            );
            // Wave counters and the scene-local turn restart at zero, so wave times count from the
            // start of this scene.
            currentAtkerWave = 0;
            currentDeferWave = 0;

            turn.ResetLocalTurn();
            GameManager.getInstance().battleManager.CurrentScene = currentScene;
            if (atkerCache != null)
            {
                for (int zpos = 0; zpos < atkerCache.GetLength(0); zpos++)
                {
                    for (int xpos = 0; xpos < atkerCache.GetLength(1); xpos++)
                    {
                        // Restores each attacker's cached local scale where one was recorded by
                        // exitState.
                        Vector3? cacheLocalScale = atkerScaleCache[zpos, xpos];
                        if (cacheLocalScale.HasValue)
                        {
                            atkerCache[zpos, xpos].getRoot().localScale = atkerScaleCache[zpos, xpos].Value;
                        }
                    }
                }
            }

            //由于主角的Restore会把被动类技能在开始阶段被动的效果抹去，因此暂时放在英雄恢复之后

            GameManager.getInstance().getSkillManager().Restore();

            // Later scenes trigger the scene-enter introduction here. On the first scene it fires
            // only inside the delayed formation callback outside the tutorial.
            if (currentScene > 0)
            {
                GameManager.getInstance().introductionManager.UpdateIntro(IntroductionConstants.ON_SCENE_ENTER);
            }
        }

        /// <summary>
        /// Places every defender of the current scene and then runs the action on it. Rows are
        /// walked from the highest zpos down. Columns are grouped three per lane group via xpos /
        /// 3, and each group remembers the last height it used.
        /// </summary>
        private void ForEachMapTrans(Action<IBattleUnit> action)
        {
            float[] lineFinalPos = new float[3];
            for (int i = 0; i < lineFinalPos.Length; i++)
            {
                lineFinalPos[i] = float.MaxValue;
            }
            const int LINE_COUNT = 3;
            for (int zpos = mapTransCache[currentScene].GetLength(0) - 1; zpos >= 0; zpos--)
            {
                for (int xpos = 0; xpos < mapTransCache[currentScene].GetLength(1); xpos++)
                {
                    if (mapTransCache[currentScene][zpos, xpos] != null)
                    {
                        float height = zpos;
                        // Keeps units in one group at least MIN_DISTANCE apart. For example, rows
                        // 5, 4 and 2 in one group give heights 5, then 3.25 (since 5 - 4 = 1 ≤
                        // 1.75), then 1.5 (since 3.25 - 2 ≤ 1.75).
                        if (lineFinalPos[xpos / LINE_COUNT] - height <= MIN_DISTANCE)
                        {
                            height = lineFinalPos[xpos / LINE_COUNT] - MIN_DISTANCE;
                        }
                        lineFinalPos[xpos / LINE_COUNT] = height;

                        mapTransCache[currentScene][zpos, xpos].line = BattleLineHelper.GetLine(xpos,
                            mapTransCache[currentScene].GetLength(1));
                        //转换成地图上相对位置
                        mapTransCache[currentScene][zpos, xpos].getRoot().position = GameManager.getInstance().getPathFinder().Point2Vector(new float[] { height, xpos });
                        mapTransCache[currentScene][zpos, xpos].getRoot().parent = plane;
                        mapTransCache[currentScene][zpos, xpos].getRoot().gameObject.SetActive(true);
                        // Every unit placed here is forced onto the defender side, whatever it
                        // held before.
                        mapTransCache[currentScene][zpos, xpos].setGameSide(GameSide.defencer);
                        mapTransCache[currentScene][zpos, xpos].getBattleUnitRenderer().SetVisible(true);
                        battleEnv.addBattleUnitController(mapTransCache[currentScene][zpos, xpos].getController());

                        action(mapTransCache[currentScene][zpos, xpos]);
                    }
                }
            }
        }

        /// <summary>
        /// 退出该状态
        /// </summary>
        public virtual void exitState()
        {
            // Destroys the current scene's defender objects immediately, then advances
            // currentScene so later calls refer to the next scene.
            if (currentScene < mapTransCache.GetLength(0))
            {
                for (int zpos = 0; zpos < mapTransCache[currentScene].GetLength(0); zpos++)
                {
                    for (int xpos = 0; xpos < mapTransCache[currentScene].GetLength(1); xpos++)
                    {
                        if (mapTransCache[currentScene][zpos, xpos] != null
                            && mapTransCache[currentScene][zpos, xpos].getRoot() != null)
                        {
                            GameObject.DestroyImmediate(mapTransCache[currentScene][zpos, xpos].getRoot().gameObject);
                        }
                    }
                }
            }
            currentScene++;

            for (int zPos = 0; zPos < atkerCache.GetLength(0); zPos++)
            {
                for (int xPos = 0; xPos < atkerCache.GetLength(1); xPos++)
                {
                    if (atkerCache[zPos, xPos] != null)
                    {
                        Vector3 cacheLocalScale = atkerCache[zPos, xPos].getRoot().localScale;
                        //cache
                        Vector3? scale = atkerScaleCache[zPos, xPos];
                        // Only slots whose cache already holds a value are refreshed with the
                        // attacker's present local scale.
                        if (scale.HasValue)
                        {
                            atkerScaleCache[zPos, xPos] = cacheLocalScale;
                        }
                    }
                }
            }

            StatusLabelCacher.clearCache();

            // Deactivates every child of the plane, attackers included, before the next scene's
            // defenders are staged.
            for (int i = 0; i < plane.childCount; i++)
            {
                Transform child = plane.GetChild(i);
                if (child != null)
                {
                    child.gameObject.SetActive(false);    // deactive all active units
                }
            }

            // Stages the next scene's defenders in READY, facing left, with their renderers
            // updated. ForEachMapTrans reactivates their objects after the loop above hid them.
            ForEachMapTrans(delegate (IBattleUnit u)
           {
               u.setState(BattleUnitState.READY, false);
               u.getController().setDirection(Vector3.left);
               u.getBattleUnitRenderer().update();
           }
            );

            GameManager.getInstance().getSkillManager().Pause();
        }

        private void CheckBossBattle()
        {
            // The boss warning plays when the scene being switched to is the last one. For
            // example, with 3 scenes, currentScene 1 gives 2 ≥ 2, while currentScene 0 gives 1 ≥
            // 2, which is false.
            if (currentScene + 1 >= mapTransCache.GetLength(0) - 1)
            {
                //通知关底Boss将要出现
                GameManager.getInstance().getEfxManager().addEffect(new global::efx.MeetBossEffect(delegate
                    {
                    }));
            }
        }
        #endregion
    }
}
