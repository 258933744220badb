using System.Collections.Generic;
using COTK.Controllers;
using view;

namespace model
{
    /// <summary>
    /// A flying bullet: each update runs its behaviours in the order they were added; the renderer,
    /// if any, is what Bullet copies onto the bullet's transform.
    /// </summary>
    public class BulletModel : IActionable, IRenderable
    {
        private LinkedList<IBehavior> behaviors = new LinkedList<IBehavior>();
        private IRenderer renderer;

        public BulletModel()
        {
        }

        /// <summary>
        /// Runs over a copy, so a behaviour may add or remove behaviours while it acts.
        /// </summary>
        public void update()
        {
            IBehavior[] acts = new IBehavior[behaviors.Count];
            behaviors.CopyTo(acts, 0);
            foreach (IBehavior behavior in acts)
            {
                behavior.act();
            }
        }

        public void addBehavior(IBehavior behavior)
        {
            behaviors.AddLast(behavior);
        }

        public void removeBehavior(IBehavior behavior)
        {
            behaviors.Remove(behavior);
        }

        public void setRenderer(IRenderer renderer)
        {
            this.renderer = renderer;
        }

        public IRenderer getRenderer()
        {
            return renderer;
        }
    }
}
