/*
 * Base class for battle unit states. It keeps the owning controller as owner and requires
 * subclasses to supply enterState, act and exit. OnLoop and onEvent do nothing by default, and
 * AllowReEnter returns false unless a subclass overrides it.
 */
using model;
using utils;


using COTK.Controllers;
using COTK.Models;
using COTK.Game;



namespace COTK.Controllers
{
	public abstract class IBattleState
	{
		protected BattleUnitController owner;
		private AnimationStateSetter animStateSetter;
		public IBattleState(BattleUnitController owner)
		{
			this.owner = owner;
		}
		
		public void setAnimationStateSetter(AnimationStateSetter setter)
		{
			animStateSetter = setter;
		}

		public virtual void OnLoop(){}

		public abstract void enterState();
		
		public abstract void act();
		
		public abstract void exit();
		
		public virtual void onEvent(GameEvent evt){}
        public virtual bool AllowReEnter()
        {
            return false;
        }

    }
}
