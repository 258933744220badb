/*
 * A battle-manager state whose enter, update and exit steps do nothing, so entering it leaves the
 * battle unchanged.
 */
using OBRONEX.BattleModel;
using model;

using DrasaNia.Framework;
using CYMEZO.Game;

using COTK.Helpers;
using COTK.Models;
using COTK.Views.GUI;
using COTK.LineBattle;

namespace COTK.Controllers.LineBattle
{	
	public class CheckOutState: IBattleManagerState
	{
		public CheckOutState() : base()
		{
		}

		
		public void enterState ()
		{
		}
		
		public void Update ()
		{
		}
		
		public void exitState ()
		{
		}
	}
}
