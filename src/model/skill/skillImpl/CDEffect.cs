/*
 * Only in main-line and legend battles, pushes back every CDTrigger on the target hero's main
 * skill by _cdVal turns, skipping FuryTrigger instances.
 */
using System.Collections.Generic;
using COTK.Models;

namespace model.skill.skillImpl
{
	public class CDEffect : IEffect
	{
		private int _cdVal;

		public CDEffect (HeroUnitModel owner , int cdVal)
			: base (owner)
		{
			this._cdVal = cdVal;
		}

		public override void effectOn (IBattleUnit attackable)
		{
			if (LocalCache.battleData.battleType == BattleMode.BATTLE_MAIN_LINE || 
				LocalCache.battleData.battleType == BattleMode.BATTLE_LEGEND) {
			if (attackable != null && attackable is HeroUnitModel) {
				HeroUnitModel heroModel = (HeroUnitModel) attackable;
				Skill mainSkill = heroModel.getMainSkill ();
				if (mainSkill != null) {
					List<ITrigger> triggers = mainSkill.getTriggers ();
					foreach (ITrigger trigger in triggers) {
						if (trigger is CDTrigger && !(trigger is FuryTrigger)) {
							CDTrigger cdTrigger = (CDTrigger)trigger;
							// DelayCD adds to the trigger's start turn, so a positive value makes
							// it fire later. The value is used as a turn count, without the
							// division that CDTrigger's constructor applies.
							cdTrigger.DelayCD (this._cdVal);
						}
					}
				}
			}
			}
		}
	}
}
