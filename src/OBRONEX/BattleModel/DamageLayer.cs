/*
 * Defines three read-only integer layer levels: 0, 5 and 9.
 */
namespace OBRONEX.BattleModel
{
    public class DamageLayer
    {
        public static readonly int FIRST_LAYER = 0;
        public static readonly int ORDINARY_LAYER = 5;
        public static readonly int LATERRESP_LAYER = 9;
    }
}
