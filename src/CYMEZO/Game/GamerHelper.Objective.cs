/*
 * Reports progress complete when no objective has a non-negative status.
 */
using DrasaNia.Framework;

namespace CYMEZO.Game
{
    public static class ObjectiveHelper
    {
        public static bool HasCompleted(this IProgress progress)
        {
            var hasNone = !progress.ObjectiveList.Has(o => o.Status >= 0);
            return hasNone;
        }
    }
}
