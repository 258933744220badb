/*
 * Battle event kinds numbered from 0. SINGLE_ATTACK is an alias of DEAL_DAMAGE, so both equal 0.
 */
namespace OBRONEX.BattleModel
{
	public enum BattleEventType
	{
		DEAL_DAMAGE,
		ON_DAMAGE,
		DAMAGE_DONE,
		ATTR_CHANGED,
		HP_CHANGED,
		STUN,
		FURY_RECOVER,
		SKILL_HPCHANGED,
		CHARACTER_DEAD,
		AURA_TRIGGERED,
		CHAIN_TRIGGERED,
		ATTACK,
		SINGLE_ATTACK = DEAL_DAMAGE
	}
}
