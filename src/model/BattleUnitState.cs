namespace model
{
	public enum BattleUnitState
	{
		/// <summary>
		/// WALK is 0 as the default state; PREPARESKILL_WITHOUTEFX is last at 12.
		/// </summary>
		WALK = 0,

		ATTACK,

		IDLE,

		SKILL,

		PREPARESKILL,

		DIE,
		
		SHOW,

		BEATTACK,
		
		READY,
		
		CHEER,
		
		ATTACK_IDEL,
		
		RELEASE_AURA,
		
		PREPARESKILL_WITHOUTEFX,
	}
}
