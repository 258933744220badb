/*
 * A battle-unit state whose entry, act and exit steps are all empty, so a unit placed in it does
 * nothing.
 */
using COTK.Models;
using CYMEZO.Game;

namespace COTK.Controllers.LineBattle
{
    public class LoseCheckoutState : IBattleState
    {
        public LoseCheckoutState(BattleUnitController owner) :base(owner)
        {
        }

        public override void enterState()
        {
        }

        public override void act()
        {
        }

        public override void exit()
        {
        }

    }
}
