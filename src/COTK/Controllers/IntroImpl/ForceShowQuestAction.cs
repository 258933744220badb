/*
 * Opens the main menu's right-hand menu and reports the action finished in the same call, without
 * waiting for input.
 */
using UnityEngine;
using OBRONEX.IntroSystem;

using CYMEZO.UIData;
using model;

namespace COTK.Controllers.IntroImpl
{
	public class ForceShowQuestAction:IAction
	{
		public ForceShowQuestAction()
		{
		}

		public void act()
		{
            Debug.Log("Open right menu");
			UIDataManager.getInstance().getMainMenu().OpenRightMenu ();
			GameManager.getInstance().introductionManager.OnActionFinished(this);
		}
	}
}
