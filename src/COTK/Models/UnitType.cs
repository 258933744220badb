/*
 * Unit kinds numbered 0 to 2; STATIC_UNIT is 1 here, as it is in BattleUnitType.
 */
using model;
using UnityEngine;
using COTK.Controllers;
using CYMEZO.Game;
using COTK.Models.Enumerations;

namespace COTK.Models
{
	public enum UnitType
	{
		MOVE_UNIT,
		STATIC_UNIT,
		STATIC_OBSTACLE
	}
}
