/*
 * An effect type whose constructor, onEffect and onDestoryed hooks all do nothing.
 */
namespace COTK.controller.behaviours {
    public class HeroHitBehaviour : efx.IGameEfx {
        public HeroHitBehaviour() {
        }

        public override void onEffect() {
        }

        public override void onDestoryed() {
        }
    }
}
