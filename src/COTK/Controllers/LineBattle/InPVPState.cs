/*
 * Runs an arena PVP fight on top of InBattleState: each frame CheckBattleEnd decides whether the
 * fight is over by timer, flag count or wipe-out, and Update doubles hero physical damage every 30
 * seconds. Any ending first sets ended, idles all active units, disables the skill bar and pauses
 * the environment. A win then goes through ConfirmWin and every other ending through BattleOver;
 * both bind this object to ClientNotifier and send the result through DataSender. OnResult, fired
 * by the ArenaFinishChallenge notice, unbinds and opens the win or lose dialog chosen by the win
 * field. After 30 seconds a yield button is offered that ends the fight as a loss.
 */
using System.Collections.Generic;
using COTK.Models;
using model;
using UnityEngine;
using UnityEngine.UI;
using OBRONEX.BattleModel;
using CYMEZO.Game;
using utils;

namespace COTK.Controllers.LineBattle
{
    public class InPVPState : InBattleState
    {
        /// <summary>
        /// Time.time at enterState; CheckBattleEnd measures the yield delay from it.
        /// </summary>
        private float time;
        /// <summary>
        /// Time.time of the last damage doubling, reset on each doubling so the next one comes a
        /// full ATTACK_INCRE_PERIOD later.
        /// </summary>
        private float furyTime;
        private static readonly float TIME_TO_YIELD = 30f;
        /// <summary>
        /// Seconds between doublings, compared with the float difference of Time.time values.
        /// </summary>
        private static readonly int ATTACK_INCRE_PERIOD = 30;

        /// <summary>
        /// Token counts passed to the win and lose dialogs for display.
        /// </summary>
        private static readonly int WIN_PVPTOKEN = 10;
        private static readonly int LOSE_PVPTOKEN = 5;

        /// <summary>
        /// Set once the yield button is shown, so it is wired up only once per fight.
        /// </summary>
        private bool isShowYield = false;
        /// <summary>
        /// Set by every ending path; stops CheckBattleEnd from starting a second ending.
        /// </summary>
        private bool ended = false;

        /// <summary>
        /// Chooses the dialog in OnResult: true from ConfirmWin, false from BattleOver.
        /// </summary>
        private bool win;
        /// <summary>
        /// Arena rank read before the fight; OnResult subtracts the current rank from it, e.g. 50
        /// before and 42 after gives a change of 8.
        /// </summary>
        private int initRank;

        /// <summary>
        /// Non-null units from the attacker grid and the first defender grid, gathered once at
        /// construction; CheckBattleEnd scans it for survivors.
        /// </summary>
        List<IBattleUnit> battleUnitList = new List<IBattleUnit>();

        public InPVPState(IBattleUnit[,] atkerCache, IBattleUnit[][,] deferCache, IBattleUnit[][,] mapTransCache,
            WaveList attackerWave, WaveList[] defenceWave, BattleEnvironment battleEnv,
            UIArena arena, int currentScene, int[] mapSize, int lineCount, BattleManager btlMgr, HashSet<IBattleUnit> activeUnits, Transform plane, Turn turn)
            : base(atkerCache, deferCache, mapTransCache, attackerWave, defenceWave, battleEnv, arena, currentScene, mapSize, lineCount, btlMgr, activeUnits, plane, turn)
        {
            //控制竞技胜负跳转
            isShowYield = false;
            initRank = LocalCache.Gamer.ArenaRank;

            for (int i = 0; i < atkerCache.GetLength(0); i++)
            {
                for (int j = 0; j < atkerCache.GetLength(1); j++)
                {
                    if (atkerCache[i, j] != null)
                    {
                        battleUnitList.Add(atkerCache[i, j]);
                    }
                }
            }

            // Only deferCache[0], the first defender grid, is read.
            for (int i = 0; i < deferCache[0].GetLength(0); i++)
            {
                for (int j = 0; j < deferCache[0].GetLength(1); j++)
                {
                    if (deferCache[0][i, j] != null)
                    {
                        battleUnitList.Add(deferCache[0][i, j]);
                    }
                }
            }
        }

        /// <summary>
        /// True once the environment's TimeLeft reaches zero or goes below it.
        /// </summary>
        private bool IsTimeOut()
        {
            bool isTimeOut = GameManager.getInstance().battleManager.battleEnvironment.TimeLeft <= 0;

            return isTimeOut;
        }

        #region implemented abstract members of IBattleState

        public override void enterState()
        {
            base.enterState();

            time = Time.time;
            furyTime = Time.time;
        }


        /// <summary>
        /// Sets both the logic state and the renderer's shown state of every active unit to IDLE,
        /// so the frozen field shows no action.
        /// </summary>
        void ResetAllUnitIdle()
        {
            foreach(IBattleUnit unit in activeUnits)
            {
                unit.setState(BattleUnitState.IDLE);
                unit.getBattleUnitRenderer().ChangeShowState(BattleUnitState.IDLE);
            }
        }

        /// <summary>
        /// Callback of the yield message box; goes straight to BattleOver with no delay, so the
        /// fight is reported as a loss.
        /// </summary>
        void ConfirmYield(object[] args)
        {
            ended = true;

            ResetAllUnitIdle();

            GameManager.getInstance().battleManager.skillBar.SetEnable(false);
            GameManager.getInstance().battleManager.skillBar.SetFocusEnable(false);
            GameManager.getInstance().battleManager.battleEnvironment.Pause(true);

            BattleOver();
        }

        void AttackerWin()
        {
            ended = true;

            ResetAllUnitIdle();

            GameManager.getInstance().battleManager.skillBar.SetEnable(false);
            GameManager.getInstance().battleManager.skillBar.SetFocusEnable(false);
            GameManager.getInstance().battleManager.battleEnvironment.Pause(true);

            // The win is reported half a second after the freeze; ConfirmWin gets a survivor count
            // of zero.
            GameManager.getInstance().battleManager.battleEnvironment.InvokeLater(() => ConfirmWin(0), 0.5f);
        }

        void AttackerLose()
        {
            ended = true;

            ResetAllUnitIdle();

            GameManager.getInstance().battleManager.skillBar.SetEnable(false);
            GameManager.getInstance().battleManager.skillBar.SetFocusEnable(false);
            GameManager.getInstance().battleManager.battleEnvironment.Pause(true);

            // On timeout the time-up display runs first and its callback schedules BattleOver;
            // otherwise BattleOver follows after half a second.
            if(IsTimeOut())
            {
                arenaUI.ShowTimeUp(() => GameManager.getInstance().battleManager.battleEnvironment.InvokeLater(
                    () => BattleOver(), 0));
            }
            else
            {
                GameManager.getInstance().battleManager.battleEnvironment.InvokeLater(() => BattleOver(), 0.5f);
            }
        }

        public override void CheckBattleEnd()
        {
            // The yield button is wired up once, TIME_TO_YIELD seconds after enterState.
            if(!isShowYield)
            {
                // furyTime is set in enterState, so the first doubling in Update comes a full
                // period after the fight starts.
                float timeElapsed = Time.time - time;

                if(timeElapsed >= TIME_TO_YIELD)
                {
                    // The button opens a quit-or-continue box whose callback is ConfirmYield.
                    arenaUI.SetYieldCallBack(() =>
                        MessageBoxManager.getInstance().Choose(
                        LanguageCache.Get("TXT_YIELDTITLE"),
                        LanguageCache.Get("TXT_YIELDORNOT"),
                        TxtConstants.TXT_QUIT, TxtConstants.TXT_CONTINUE,
                        ConfirmYield));
                    arenaUI.yieldUI.gameObject.SetActive(true);
                    isShowYield = true;
                }
            }

            if(!ended)
            {
                // Decided only on timeout or when more than one flag is held. GetMaxFlagCount() /
                // 2 is integer division, so with 3 flags the attacker needs 2 to win; with a 1 to
                // 1 split and time left, neither branch is taken and the fight goes on.
                if (IsTimeOut()
                    || GameManager.getInstance().battleManager.FlagMgr.GetFlagOccupied() > 1)
                {
                    // 赢了
                    if (GameManager.getInstance().battleManager.FlagMgr.GetFlag(GameSide.attacker) >
                        GameManager.getInstance().battleManager.FlagMgr.GetMaxFlagCount() / 2)
                    {
                        AttackerWin();
                    }
                    else if (GameManager.getInstance().battleManager.FlagMgr.GetFlag(GameSide.defencer) >
                        GameManager.getInstance().battleManager.FlagMgr.GetMaxFlagCount() / 2
                        || IsTimeOut())
                    {
                        // On timeout without an attacker majority the attacker loses, even when
                        // the defender has no majority either.
                        AttackerLose();
                    }
                }
            }

            // Guarded by ended, so AttackerWin or AttackerLose is not called again once a
            // result is pending.
            bool isAllDefendersDead = true;
            // Stays true only when each listed unit is null, cheering, or at zero HP or below; the
            // list holds units from both grids.
            foreach(IBattleUnit unit in battleUnitList)
            {
                if(unit != null
                    && unit.getState() != BattleUnitState.CHEER
                    && unit.getHP() > 0)
                {
                    isAllDefendersDead = false;
                    break;
                }
            }

            if(!ended && isAllDefendersDead)
            {
                // On a wipe-out the side with more flags decides, and a tie counts as an attacker
                // loss.
                if(GameManager.getInstance().battleManager.FlagMgr.GetFlag(GameSide.attacker) >
                    GameManager.getInstance().battleManager.FlagMgr.GetFlag(GameSide.defencer)   )
                {
                    AttackerWin();
                }
                else
                {
                    AttackerLose();
                }
            }
        }

        /// <summary>
        /// Marks the win, binds for the ArenaFinishChallenge reply, shows the waiting indicator and
        /// sends a Win result; surviveCount is not read here.
        /// </summary>
        protected override void ConfirmWin(int surviveCount)
        {
            win = true;
            ClientNotifier.Instance().Bind<InPVPState>(this);
            WaitingManager.getInstance().StartConnecting();
            LocalCache.battleData.battleResult.ResultStatus = BattleResultStatus.Win;
            DataSender.InformResult(LocalCache.battleData.battleResult);
        }

        [Observer(NotifyType.ArenaFinishChallenge)]
        public void OnResult(GameEvent evt)
        {
            // Unbound as InBattleState.OnResultCommitted unbinds, so the next fight's result reaches only its own state.
            ClientNotifier.Instance().Unbind<InPVPState>(this);
            WaitingManager.getInstance().StopConnecting();
            // 自定义的结算面板
            if(win)
            {
                // Both dialogs load the FARM scene when their callback runs; only the win dialog
                // gets the rank change.
                GameManager.getInstance().battleManager.getResultUIManager().OpenJJCWinDialog(() => CYMEZO.Scene.SceneManager.getInstence().loadScene(CYMEZO.Scene.SceneType.FARM), 
                    LocalCache.Gamer.ArenaRank, initRank - LocalCache.Gamer.ArenaRank, WIN_PVPTOKEN);
            }
            else
            {
                GameManager.getInstance().battleManager.getResultUIManager().OpenJJCLoseDialog(() => CYMEZO.Scene.SceneManager.getInstence().loadScene(CYMEZO.Scene.SceneType.FARM), 
                    LocalCache.Gamer.ArenaRank, LOSE_PVPTOKEN);
            }
        }

        /// <summary>
        /// Reports a loss for the yield, timeout and defeat paths, with the same bind and send
        /// steps as ConfirmWin, so OnResult handles either reply.
        /// </summary>
        protected override void BattleOver()
        {
            Debug.Log("battle over...");
            win = false;
            WaitingManager.getInstance().StartConnecting();
            ClientNotifier.Instance().Bind<InPVPState>(this);
            LocalCache.battleData.battleResult.ResultStatus = BattleResultStatus.Lose;
            DataSender.InformResult(LocalCache.battleData.battleResult);
        }

        public override void Update()
        {
            base.Update();
            //每30s攻击加倍
            if (Time.time - furyTime >= ATTACK_INCRE_PERIOD)
            {
                furyTime = Time.time;
                foreach (IBattleUnit unit in activeUnits)
                {
                    if (unit != null && unit is HeroUnitModel)
                    {
                        HeroUnitModel model = unit as HeroUnitModel;
                        model.character.physicDamage = model.character.physicDamage * 2;
                        // 抛出该属性变化的事件，以半透明提示
                        BattleEvent attrEvt = new BattleEvent(BattleEventType.ATTR_CHANGED);
                        // The event's args are the attribute id, then the new value.
                        attrEvt.AddArg( (int)HeroAttributeType.PHYSIC_DAMAGE );
                        attrEvt.AddArg( model.character.physicDamage);
                        model.character.NotifyAll(attrEvt);
                    }
                }
            }
        }

        #endregion
    }
}
