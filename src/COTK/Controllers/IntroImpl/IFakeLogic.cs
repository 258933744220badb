/*
 * Declares a parameterless Act contract and the LogicFakeEnum kinds, numbered 0 to 2.
 */
using COTK.Models;
using model;
using CYMEZO.Game;
namespace COTK.Controllers.IntroImpl{
	public interface IFakeLogic{
		void Act();
	}

    public enum LogicFakeEnum
    {
        FAKE_HERO,
        FAKE_BATTLE,
        FAKE_ADD_HERO
    }
}
