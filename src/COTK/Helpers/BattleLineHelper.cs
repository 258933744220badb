/*
 * Maps an index to a BattleLine by splitting totalLen into thirds, and tests whether two lines
 * overlap, where ALL matches any line.
 */
namespace COTK.Helpers
{
    using COTK.Models;
    using System;

    public static class BattleLineHelper
    {
        public static BattleLine GetLine(int idx, int totalLen)
        {
            int d = totalLen / 3;
            int v = idx / d;
            return (BattleLine)Enum.GetValues(typeof(BattleLine)).GetValue(v);
        }

        public static bool IsCollinear(this BattleLine currentLine, BattleLine other)
        {
            return (currentLine == other) || ((currentLine == BattleLine.ALL) || (other == BattleLine.ALL));
        }
    }
}
