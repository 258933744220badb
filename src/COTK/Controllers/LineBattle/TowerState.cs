/*
 * Tower-mode battle state that fills in the result in its own way before it is sent. On a win it
 * passes the attacker units to TowerHeroHelper with the tower hero list and records the attacker's
 * current fury as energy, then hands off to the base win path. On a loss it waits two seconds,
 * copies the remaining defenders into the enemy hero info, sets every tower hero's HP to 0 and
 * opens the final lose dialog, whose callback is ConfirmLose. A unit counts as a boss only by its
 * BOSS unit type.
 */
using COTK.Helpers;
using COTK.Models;
using COTK.Models.Enumerations;
using model;
using System.Collections.Generic;
using System.Linq;
using CYMEZO.Game;

namespace COTK.Controllers.LineBattle
{
    public class TowerState : InBattleState
    {
        public TowerState(IBattleUnit[,] atkerCache, IBattleUnit[][,] deferCache, IBattleUnit[][,] mapTransCache,
            WaveList attackerWave, WaveList[] defenceWave, BattleEnvironment battleEnv,
            UIArena arena, int currentScene, int[] mapSize, int lineCount, BattleManager btlMgr, HashSet<IBattleUnit> activeUnits, UnityEngine.Transform plane, Turn turn)
            : base(atkerCache, deferCache, mapTransCache, attackerWave, defenceWave, battleEnv, arena, currentScene, mapSize, lineCount, btlMgr, activeUnits, plane, turn)
        {
        }
        #region implemented abstract members of IBattleState

        public override void enterState()
        {
            base.enterState();
        }

        protected override void ConfirmWin(int surviveCount)
        {
            LocalCache.battleData.battleResult.TowerHeroList = LocalCache.battleData.towerHeroes;
            List<IBattleUnit> heroUnitList = new List<IBattleUnit>();
            // 设置TowerHeroList
            for (int i = 0; i < atkerCache.GetLength(0); i++)
            {
                for (int j = 0; j < atkerCache.GetLength(1); j++)
                {
                    if (atkerCache[i, j] != null)
                    {
                        heroUnitList.Add(atkerCache[i, j]);
                    }
                }
            }

            TowerHeroHelper.AssignToTowerHeroes(heroUnitList.ToArray(),
                LocalCache.battleData.battleResult.TowerHeroList,
                LocalCache.Gamer.HeroList);

            // 设置能量
            LocalCache.battleData.battleResult.Energy = GameManager.getInstance().battleManager.GetFuryRecorder(GameSide.attacker).getCurrentFury( );
            
            // Called last, so the result already holds the tower heroes and energy.
            base.ConfirmWin(surviveCount);
        }

        protected override void OpenLoseDialog()
        {
            GameManager.getInstance().battleManager.battleEnvironment.InvokeLater(() =>
            {
                //设置血量为0
                List<IBattleUnit> defencerList = GameManager.getInstance().battleManager.GetActiveBattleUnit().ToList().FindAll(u => u.getGameSide() == GameSide.defencer);
                TowerHeroHelper.AssignToBattleHeroInfo(defencerList, LocalCache.battleData.enemyHeroes);
                LocalCache.battleData.battleResult.TowerHeroList = LocalCache.battleData.towerHeroes;
                // Covers a result with no cached tower heroes; otherwise every listed hero gets HP
                // 0.
                if (LocalCache.battleData.battleResult.TowerHeroList != null)
                {
                    LocalCache.battleData.battleResult.TowerHeroList.ForEach(u => u.HP = 0);
                }
                LocalCache.battleData.battleResult.HeroInfoList = LocalCache.battleData.enemyHeroes;
                 
                battleMgr.getResultUIManager().OpenFinalLoseDialog(() => ConfirmLose());
            }, 2f);
        }

        protected override bool IsBoss(IBattleUnit unit)
        {
            if(unit != null && unit.Data.unitType == BattleUnitType.BOSS)
            {
                return true;
            }
            return false;
        }

        #endregion
    }
}
