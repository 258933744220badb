namespace model
{
	public enum BattleUnitState
	{
		/// <summary>
		/// WALK is 0 as the default state; the states run to PREPARESKILL_WITHOUTEFX at 12, then
		/// RUN_AWAY, VICTORY and WINWALK at 13 to 15. The names after those are other names of
		/// the states above.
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

		RUN_AWAY,

		VICTORY,

		WINWALK,

		BE_ATTACKED = BEATTACK,

		BEKILLED = BEATTACK,

		PREPARE = PREPARESKILL,

		SKILL_SHOW = PREPARESKILL,

		SKILLSHOW = PREPARESKILL_WITHOUTEFX,

		PATROL = WALK,
	}
}
