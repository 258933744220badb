/*
 * Renderer contract that updates from a unit Transform and also sets material, resets and
 * destroys.
 */
using UnityEngine;

namespace view
{
	public interface IRenderer
	{
		void update(Transform unit);
        void destroy();
        void updateImmediately(Transform unit);
        void setMaterial(Material sharedMaterial);
        void reset();
    }
}
