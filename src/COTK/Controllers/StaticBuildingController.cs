/*
 * Controller for buildings. Movement, facing and position calls are ignored, and it observes its
 * own model; on EVT_OWNER_ENTERMAP it places the unit on the path finder at its rounded tile. Each
 * act checks HP, and once HP is at or below zero it removes this controller from the battle
 * environment and destroys the building's root GameObject.
 */
using UnityEngine;
using model;
using COTK.Helpers;

namespace COTK.Controllers {
    public class StaticBuildingController : BattleUnitController, IObserver<GameEvent> {
        GameObject _root;
        public StaticBuildingController(IBattleUnit model)
            : base(model) {
            model.addObserver(this);
            if (model.getRoot() != null) {
                // The root GameObject is captured at construction; a model without a root leaves
                // _root null, and destruction is then skipped.
                _root = model.getRoot().gameObject;
            }
        }

        public override void onEvent(GameEvent evt) {
        }

        public override void setDirection(Vector3 dir) {
        }

        public override void move(Vector3 dir, float speedScale = 1) {
        }

        public override void setPosition(Vector3 position) {
        }

        public override void act()
        {
            if (battleUnit.getHP() <= 0)
            {
                GameManager.getInstance().battleManager.battleEnvironment.removeBattleUnitController(this);

                if (_root != null)
                {
                    GameObject.Destroy(_root);
                }
            }
        }
     

        public void update(IObservable<GameEvent> notifier, GameEvent evt) {
            if (evt.getName() == EventConstants.EVT_OWNER_ENTERMAP) {
                var p = GameManager.getInstance().getPathFinder().Vector2Point(battleUnit.getPosition());
                GameManager.getInstance().getPathFinder().moveOn(battleUnit, new int[] { Mathf.RoundToInt(p[0]), Mathf.RoundToInt(p[1]) });
            }
        }
    }
}
