/*
 * Gives fury when an agility-type character attacks. If the listener's owner is on the attacker
 * side, the gain is shown as an AngerFlyEffect. If the owner is on the defender side, one fury
 * point is added straight to the defender's recorder.
 */
using UnityEngine;
using model;
using OBRONEX.BattleModel;
using model.hero;
using efx;
using COTK.Helpers;


namespace COTK.Controllers {
	public class AttackListener : model.IObserver<BattleEvent> {
	
		private IBattleUnit owner;
		
		public AttackListener (IBattleUnit owner) {
	
			this.owner = owner;

		}
		
		public void update(model.IObservable<BattleEvent> notifier, BattleEvent evt) {
	
			if (evt.eventType == BattleEventType.ATTACK) {
				// The attacking Character is expected at index 1 of the event arguments.
				Character atker = (Character)evt.GetArgs()[1];
				if(atker.characterType != CharacterType.AGILITY) return;
				if (owner.getGameSide() == GameSide.attacker) { 
					// For the attacker side, the effect is the only thing added here.
					AngerFlyEffect effect = new AngerFlyEffect(owner.getRenderPosition(), 1, null, 0f);
					GameManager.getInstance().getEfxManager().addEffect(effect);
				} else if (owner.getGameSide() == GameSide.defencer) {
					GameManager.getInstance().battleManager.GetFuryRecorder(GameSide.defencer).addFury(1);
				}
			}
		}
		
		
	}
}
