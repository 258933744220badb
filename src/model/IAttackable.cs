/*
 * Something that can be attacked: HP and total HP accessors, damage handling that is passed its
 * attacker, size, root transform and positions, game side and an active flag.
 */
using UnityEngine;
using OBRONEX.BattleModel;

namespace model
{
	public interface IAttackable
	{
		float getSize();
		
		int getHP();
		
		void setHP(int v);

		int getTotalHP();

		void setTotalHP(int totalHP);
		
		void onDamage(Damage damage, IAttackable attacker);

		Transform getRoot();

		Vector3 getPosition();

		Vector3 getRenderPosition();
		
		void setGameSide(GameSide side);
		
		GameSide getGameSide();

		bool isActive();
	}
}
