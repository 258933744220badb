/*
 * Declares a factory that builds an IBattleUnit from UnitData and an ISkillFactory, taking a
 * createOver callback that receives a HeroUnitModel; teamMember may be omitted and then defaults
 * to null.
 */
using UnityEngine;
using COTK.Models;
using model;
using System;
using model.skill;
using COTK.Controllers.LineBattle;
using COTK.Controllers;

using COTK.Models.Enumerations;

using COTK;
namespace COTK.Factory
{
	public interface LineBattleUnitFactory
	{
		IBattleUnit createBattleUnit(UnitData data, Action<HeroUnitModel> createOver, ISkillFactory skillFactory, UnitData[] teamMember = null);
	}
}
