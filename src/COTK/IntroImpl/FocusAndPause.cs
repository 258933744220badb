/*
 * Runs the FocusAction highlight, then pauses the battle environment.
 */
using UnityEngine;
using OBRONEX.IntroSystem;
using utils;
using model;
using COTK.Controllers.IntroImpl;

namespace COTK.IntroImpl
{
	public class FocusAndPause:FocusAction
	{
		public FocusAndPause(TransformLocator path,IntroductionManager introMgr)
			:base(path,introMgr)
		{
		}

		public override void act(){
			base.act ();
			// This runs on every act call, even after the base run-once guard has made base.act do
			// nothing.
			GameManager.getInstance().battleManager.battleEnvironment.Pause(false);
		}
	}
}
