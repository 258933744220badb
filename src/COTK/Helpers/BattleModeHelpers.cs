/*
 * Maps each BattleType to its BattleMode: Arena to PVP, Campaign to PVE, Legend to LEGEND and
 * Tower to TOWER, with any other value falling back to PVE.
 */
namespace COTK.Helpers

{
    using COTK.Models;
    using CYMEZO.Game;

    public static class BattleModeHelpers
    {
        public static BattleMode GetBattleMode(this BattleType battleType)
        {
            switch (battleType)
            {
                case BattleType.Arena:
                    return BattleMode.BATTLE_PVP;

                case BattleType.Campaign:
                    return BattleMode.BATTLE_PVE;

                case BattleType.Legend:
                    return BattleMode.BATTLE_LEGEND;

                case BattleType.Tower:
                    return BattleMode.BATTLE_TOWER;
            }

            return BattleMode.BATTLE_PVE;
        }

    }
}
