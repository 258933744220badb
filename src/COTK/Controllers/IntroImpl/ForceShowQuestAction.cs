using UnityEngine;
using OBRONEX.IntroSystem;
using uTools;

using CYMEZO.UIData;
using model;
using CYMEZO.UI;

namespace COTK.Controllers.IntroImpl
{
	/// <summary>
	/// Opens the main menu's right panel and finishes the step at once.
	/// </summary>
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
