using COTK.Controllers;

namespace model
{
	/**
	 * Something in game world that could do actions.
	 */
	public interface IActionable
	{
		/// <summary>
		/// Takes no arguments; whatever drives it decides the call rate.
		/// </summary>
		void update();
		
		/**
		 * Add a behavior for entity to do.
		 * 
		 * @param	behavior the behavior to be added
		 */
		
		void addBehavior(IBehavior behavior);
		
		/**
		 * Remove a behavior from entity. The behavior will not do anything later.
		 * 
		 * @param	behavior the behavior to be removed
		 */
		
		void removeBehavior(IBehavior behavior);
	}
}
