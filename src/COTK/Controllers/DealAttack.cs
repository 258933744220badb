/*
 * Declares DealAttack, a delegate that takes no arguments and returns void, in COTK.Controllers.
 */
using UnityEngine;

using CYMEZO.Game;
using COTK.Controllers;
using COTK.Controllers.LineBattle;
using COTK.Models;
using OBRONEX.BattleModel;
using model;
using model.skill;
using utils;
namespace COTK.Controllers
{
	public delegate void DealAttack();
}
