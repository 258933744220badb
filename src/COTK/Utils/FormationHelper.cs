/*
 * Splits a flat formation index into {row, column} on a three-wide grid, so index 7 gives {2, 1}.
 */
namespace COTK.Utils
{
    public static class FormationHelper
    {
        public static int[] GetFormationPos(int formationIndex)
        {
            return new int[] {formationIndex/3, formationIndex%3 };
        }
    }
}
