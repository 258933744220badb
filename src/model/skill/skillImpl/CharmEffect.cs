/*
 * Moves a unit to the owner's side while the charm lasts. It restores the recorded side when the
 * last overlapping application ends, using a count kept per unit.
 */
using System.Collections.Generic;
using COTK.Helpers;
using COTK.Models;

namespace model.skill.skillImpl
{
	public class CharmEffect : IEffect
	{
		Dictionary<IBattleUnit,EffectRecord> orgSide;
	
		public CharmEffect (HeroUnitModel owner) : base (owner)
		{
			orgSide = new Dictionary<IBattleUnit, EffectRecord> ();
		}

		public override void effectOn (IBattleUnit attackable)
		{
			// Example: two applications raise the count to 2; the first effectEnd leaves the unit
			// charmed and the second restores it. Records are kept after a restore, so a later
			// charm reuses the side stored the first time.
			if (orgSide.ContainsKey (attackable)) {
				orgSide [attackable].count++;
			} else {
				EffectRecord record = new EffectRecord ();
				record.orgSide = attackable.getGameSide ();
				record.count = 1;
				orgSide.Add (attackable,record);
			}
			//用于改变攻击模式,注意这个函数会同时把行动状态改为plane,需要重新调用
			attackable.setGameSide (heroOwner.getGameSide());
			attackable.setState (BattleUnitState.READY,false);
		}

		class EffectRecord
		{
			public GameSide orgSide;
			public int count;
		}

		public override void effectEnd (IBattleUnit attackable, bool triggerNext = true)
		{	
			base.effectEnd (attackable, triggerNext);
			if (orgSide.ContainsKey (attackable)) {
				orgSide [attackable].count--;
				if (orgSide [attackable].count <= 0) {
					attackable.setGameSide (orgSide[attackable].orgSide);
					attackable.setState (BattleUnitState.READY,false);
				}
			}
		}
	}
}
