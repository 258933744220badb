/*
 * Reacts to end-of-battle events from an observed battle unit. The event's first argument is the
 * side concerned, and only a unit on that side responds. On BATTLE_WIN the unit is reactivated,
 * its renderer is restored, it is set to CHEER and it is turned toward -z. On BATTLE_SCENE_CONQUER
 * it is reactivated, restored and set to IDLE.
 */
using System;

using model;
using utils;

namespace COTK.Controllers
{
    public class ConquerListenner : model.IObserver<GameEvent>
    {
        public ConquerListenner()
        {
        }

        public void update(model.IObservable<GameEvent> notifier, GameEvent evt)
        {
            if (evt.getName() == EventConstants.BATTLE_WIN)
            {
                GameSide side = (GameSide)evt.getArgs()[0];
                // A direct cast throws if the notifier is not an IBattleUnit, so the null check
                // below only catches a null notifier.
                IBattleUnit unit = (IBattleUnit)notifier;
                if (unit != null && side == unit.getGameSide())
                {
                    unit.getController().setActive(true);
                    unit.getBattleUnitRenderer().restore();
                    unit.setState(BattleUnitState.CHEER, false);
                    unit.getController().setDirection(new UnityEngine.Vector3(0.0f, 0.0f, -1.0f)); //cheer
                }
            }
            else if (evt.getName() == EventConstants.BATTLE_SCENE_CONQUER)
            {
                GameSide side = (GameSide)evt.getArgs()[0];
                IBattleUnit unit = (IBattleUnit)notifier;
                if (unit != null && side == unit.getGameSide())
                {
                    unit.getController().setActive(true);
                    unit.getBattleUnitRenderer().restore();
                    unit.setState(BattleUnitState.IDLE, false);
                }
            }
        }
    }
}
