/*
 * Reacts to damage events on one battle unit by flashing its render object and sometimes switching
 * it into BEATTACK. Nothing happens while the unit is preparing a skill, casting one or cheering.
 * Otherwise a flash component is found or added on the render object and played. Then a roll
 * decides the hit reaction, with odds that grow with the damage relative to the total HP of the
 * Character passed as the event's second argument.
 */
using System;
using UnityEngine;
using model;
using OBRONEX.BattleModel;
using utils;

namespace COTK.Controller
{
	public class BeAttackListener : model.IObserver<BattleEvent>
	{
		private const int PASSIVE_BEATTACK_RATE = 10;
		private IBattleUnit owner;
		private FakeRandomGen random;

		public BeAttackListener (IBattleUnit owner)
		{
			this.owner = owner;
			// Built with bounds 0 and 100 and the owner's ID. Each next() is divided by 100 below
			// to give the roll.
			random = new FakeRandomGen (0, 100, owner.getID ());
		}

		bool isStateInterruptable ()
		{
			return owner.getState () != BattleUnitState.PREPARESKILL && 
				owner.getState () != BattleUnitState.SKILL &&
				owner.getState () != BattleUnitState.CHEER;
		}

		public void update (model.IObservable<BattleEvent> notifier, BattleEvent evt)
		{

			if (evt.eventType == BattleEventType.ON_DAMAGE) {

				if (isStateInterruptable ()) {
					var unit = (Character)evt.GetArgs () [1];
					var damage = (Damage)evt.GetArgs () [2];
				

					float motionNum = random.next () / 100.0f;
					//shake
					try {
						var BeAttackTrink = owner.getRenderLayer ().gameObject.GetComponent<efx.BeAttackTrink> ();
						if (BeAttackTrink == null)
							BeAttackTrink = owner.getRenderLayer ().gameObject.AddComponent<efx.BeAttackTrink> ();
						
						BeAttackTrink.Twinkle (0.2f);
					} catch (Exception e) {

					}
               
					// Worked example: damage 30 against totalHP 1000 gives 10*30/1000 = 0.3, so a
					// roll of 0.25 switches to BEATTACK and 0.4 does not. Cures, dodged hits,
					// non-normal attacks and skill states never trigger it, and Abs lets negative
					// damage values count the same as positive ones.
					if ((float)(PASSIVE_BEATTACK_RATE * Mathf.Abs(damage.damageValue)) / (float)unit.totalHP > motionNum && 
							damage.damageType != DamageType.CURE &&
							owner.getState () != BattleUnitState.PREPARESKILL &&
							owner.getState () != BattleUnitState.PREPARESKILL_WITHOUTEFX &&
							owner.getState () != BattleUnitState.SKILL &&
							damage.IsNormalAttack &&
							!damage.Dodged) {

						owner.setState (BattleUnitState.BEATTACK);
					}
				}
			}

		}
	}
}
