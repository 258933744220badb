/*
 * Declares the OnDestory callback and a bullet contract that extends IBehavior; its act() repeats
 * the base member, so one public act() satisfies both.
 */
using UnityEngine; 
using COTK.Controllers.LineBattle;
using model;
using COTK.Models;
using COTK;
using COTK.Controllers;

using utils;
using CYMEZO.Game;
using OBRONEX.BattleModel;

namespace COTK.Controllers{
    public delegate void OnDestory();
	public interface IBulletBehavior:IBehavior
	{
		void onDamage();

        void addOnDestory(OnDestory onDestory);

		void act ();
	}
}
