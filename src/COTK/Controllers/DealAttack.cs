using UnityEngine;

using CYMEZO.Game;
using COTK.Controllers;
using COTK.Controllers.LineBattle;
using COTK.Models;
using OBRONEX.BattleModel;
using OBRONEX.BattleModel.BattleConstant;
using OBRONEX.BattleModel.Skill;
using model;
using model.skill;
using model.controller.skill;
using utils;
using OBRONEX.Logger;
namespace COTK.Controllers
{
	/// <summary>
	/// Callback that applies an attack at the point it is invoked.
	/// </summary>
	public delegate void DealAttack();
}
