/*
 * Numbers each unit attribute explicitly on an int base. The values are sparse, with gaps such as
 * 3–7, 15–29, 32–49 and 67–99, so casting an unlisted int gives an unnamed value.
 */
namespace CYMEZO.Game
{
	/// <summary>
	/// 属性ID，即属性值index对应ID
	/// </summary>
	public enum AttributeType  : int
	{
		Unknown								= 0,

		// 资源状态
	
		HitPoint							= 1,
		MaxHitPoint							= 2,
		AttackRange							= 8,
		AttackSpeed							= 9,
		MoveSpeed							= 10,
		PhysicalAttack						= 14,
		/// <summary>
		/// SpellAttack is 11, below PhysicalAttack's 14, so declaration order is not numeric order.
		/// </summary>
		SpellAttack							= 11,
		PhysicalDefense						= 12,
		SpellDefense						= 13,
		PhysicalPenetration					= 30,
		SpellPenetration					= 31,

		// 战斗
			
		HitRating							= 50,
		HitChance							= 51,
		DodgeRating							= 52,
		DodgeChance							= 53,
		CriticalRating						= 54,
		CriticalChance						= 55,
		CriticalDamage						= 56,
		ResillienceRating					= 57,
		ResillienceChance					= 58,

		// 治疗
		IncreaseHealing						= 59,
		HealingRatio						= 60,

		// 伤害
		IncreasePhysicalDamage				= 61,
		IncreaseSpellDamage					= 62,
		PhysicalDamageTaken					= 63,
		SpellDamageTaken					= 64,
		FinalDamageTakenRatio				= 65,
		DamageReduceRatio					= 66,

		// 特殊
		VampireRatio						= 100,
	}
}
