/*
 * On each tick, asks the hero material manager to process its destroy queue.
 */
using model;

namespace COTK.Controllers {
    public class HeroTextureRecycler : IBehavior {
        public HeroTextureRecycler() {
        }

        public void act() {
            GameManager.getInstance().getHeroMaterialManager().destoryQueue();
        }
    }
}
