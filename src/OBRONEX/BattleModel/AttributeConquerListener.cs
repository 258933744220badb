/*
 * Battle observer that raises single-attack damage by 20 percent when the attacker's type beats
 * the defender's in a strength, agility, intelligence cycle. It changes the Damage object carried
 * in the event in place.
 */
using OBRONEX.BattleModel;
using model.hero;
using model;

namespace OBRONEX.BattleModel {
public class AttributeConquerListener:IObserver<BattleEvent> {
	private static readonly float CONQUER_RATE = 1.2f;

	public AttributeConquerListener() {
	}

	public void update(IObservable < BattleEvent > notifier, BattleEvent evt) {
		if (evt != null) {
			//加成伤害比
			if (evt.eventType == BattleEventType.SINGLE_ATTACK) {
				// The casts read the arguments by position: attacker, defender, then damage.
				Character from = (Character) evt.GetArgs()[0];
				Character to = (Character) evt.GetArgs()[1];
				Damage damage = (Damage) evt.GetArgs()[2];
				//None不触发强化
				if (from.characterType != CharacterType.NONE && to.characterType != CharacterType.NONE) {
					// Strength beats agility, agility beats intelligence and intelligence beats
					// strength; the product is truncated, so 57 becomes 68.
					if ((from.characterType == CharacterType.STRENGTH && to.characterType == CharacterType.AGILITY) ||
					(from.characterType == CharacterType.AGILITY && to.characterType == CharacterType.INTELLIGENCE) ||
					(from.characterType == CharacterType.INTELLIGENCE && to.characterType == CharacterType.STRENGTH)) {
						//伤害增加
						damage.damageValue = (int) (damage.damageValue * CONQUER_RATE);
					}
				}
			}
		}
	}
}
}
