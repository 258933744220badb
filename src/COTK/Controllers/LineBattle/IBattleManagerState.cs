/*
 * Declares enter, update and exit hooks for one battle-manager state.
 */
using UnityEngine;

namespace COTK.Controllers.LineBattle
{
    public interface IBattleManagerState
    {
        void enterState();

        void Update();
        void exitState();

    }
}
