/*
 * Keeps the running game effects and ticks them from update. addEffect appends an effect and
 * enables it. removeEfx only disables an effect; the next update calls its onDestoryed and unlinks
 * it. While a unique effect is set, it is the only one ticked, and the list waits until that
 * effect is disabled and torn down.
 */
using System.Collections.Generic;

namespace efx
{
    public class EfxManager
    {
        private LinkedList<IGameEfx> effects;

        private IGameEfx uniqueEfx;

        private bool isClear;
        // Use this for initialization
        public EfxManager()
        {
            effects = new LinkedList<IGameEfx>();
            // Starts true, so the first list pass ends by emptying the list.
            isClear = true;
        }

        /// <summary>
        /// Counts by type, including disabled effects that have not yet been swept out.
        /// </summary>
        public int GetEffectCount<T>() where T : IGameEfx
        {
            int count = 0;
            if (this.effects != null)
            {
                foreach (IGameEfx efx in this.effects)
                {
                    if (efx is T)
                        count++;
                }
            }
            return count;
        }

        public void addEffect(IGameEfx efx)
        {
            effects.AddLast(efx);
            efx.setEnable(true);
        }

        public void SetUniqueEffect(IGameEfx efx)
        {
            // A second unique effect is ignored while one is set.
            if (this.uniqueEfx == null)
            {
                this.uniqueEfx = efx;
            }
        }

        public void clear()
        {
            // Only sets a flag: the list is emptied at the end of the next list pass, after its
            // effects have run, and their onDestoryed is not called.
            isClear = true;
        }

        public bool containsEfx(IGameEfx efx)
        {
            if (effects.Contains(efx))
            {
                return true;
            }
            return false;

        }
        public void update()
        {
            if (uniqueEfx != null)
            {
                if (uniqueEfx.isEnable())
                {
                    uniqueEfx.onEffect();
                }
                else
                {

                    uniqueEfx.onDestoryed();
                    uniqueEfx = null;
                }

            }
            else
            {
                LinkedListNode<IGameEfx> node = effects.First;
                LinkedListNode<IGameEfx> temp = null;
                while (node != null)
                {
                    temp = node;
                    IGameEfx efx = node.Value;
                    // Next is read before the current node may be removed, so the walk survives
                    // the removal.
                    node = node.Next;
                    if (efx == null || (!efx.isEnable()))
                    {

                        if (efx != null)
                        {
                            efx.onDestoryed();
                        }
                        // 删除节点
                        effects.Remove(temp);
                    }
                    else
                    {
                        efx.onEffect();
                    }

                }

                if (isClear)
                {
                    effects.Clear();
                    isClear = false;
                }
            }
        }

        // 向节点数组拷贝当前的效果数组
        public IGameEfx[] getEffects()
        {
            // Returns a snapshot array, so callers can iterate it while effects are added or
            // removed.
            IGameEfx[] newArray = new IGameEfx[effects.Count];
            effects.CopyTo(newArray, 0);
            return newArray;
        }

        public void removeEfx(IGameEfx efx)
        {
            efx.setEnable(false);
        }

    }
}
