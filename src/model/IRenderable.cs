/*
 * Lets a model object store and return its IRenderer.
 */
using view;

namespace model
{
	public interface IRenderable
	{
		void setRenderer(IRenderer renderer);
		
		IRenderer getRenderer();
	}
}
