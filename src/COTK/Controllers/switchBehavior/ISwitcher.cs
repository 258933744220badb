/*
 * Declares a switcher with enter, update and exit hooks, and a SwitchCallback that receives object
 * data.
 */
using COTK.Controllers.switchBehavior;

namespace COTK.Controllers.switchBehavior
{
	public delegate void SwitchCallback(object data);

	public interface ISwitcher
	{
		void onEnter();
		void onUpdate();
		void onExit();
		void setCallback(SwitchCallback cb);
	}
}
