/*
 * Runs an optional fake logic once and then reports the action finished at once, without waiting
 * for any user input.
 */
using UnityEngine;
using OBRONEX.IntroSystem;
using model;
using model.hero;
using COTK.Game;

namespace COTK.Controllers.IntroImpl
{
	public class FocusAndFakeAction:IAction
	{
		private IntroductionManager introMgr;
        private IFakeLogic fakeLogic;
		/// <summary>
		/// Guards act, so the fake logic and the finish report happen only on the first call.
		/// </summary>
		private bool runned;

        public FocusAndFakeAction(IntroductionManager introMgr,IFakeLogic fakeLogic)
		{
			this.introMgr = introMgr;
            this.fakeLogic = fakeLogic;
            runned = false;
		}

		public void act()
		{if(!runned){
				runned = true;

                if (fakeLogic != null)
                {
                    fakeLogic.Act();
                }
				
				if (introMgr != null) {

					introMgr.OnActionFinished(this);
				}
			}
		}
	}
}
