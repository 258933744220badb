/*
 * Declares IBehavior and its single act() method; IBulletBehavior extends it.
 */
using UnityEngine;
using COTK.Controllers.LineBattle;
using COTK.Models;
using COTK;
using COTK.Controllers;

using CYMEZO.Game;
using OBRONEX.BattleModel;
namespace COTK.Controllers{
	public interface IBehavior
	{
		void act();
	}
}
