/*
 * Holds fixed battle numbers: a 16 by 9 map, three deployable lines per side, and a revive cost of
 * 50.
 */
namespace COTK.Models
{
    public static class BattleConstants
    {
        public static readonly int MAP_WIDTH = 16; //地图宽度
        public static readonly int MAP_HEIGHT = 9; //地图高度

        public static readonly int LINECOUNT = 3;//单边可部署的兵线数目
        public static readonly int REVIVE_COST = 50;
    }


}
