/*
 * Lists skill effect kinds, whose numeric values follow declaration order.
 */
using COTK.Models;
using model.skill;
using UnityEngine;

namespace model.skill
{   
	public enum EffectEnum
	{
	    UNIT_SPEED,
        UNIT_ATKDMG_SCALE,
        UNIT_ATKFREQ_SCALE,
	    UNIT_SIZE_SCALE,
		HP_CHANGE,
        DAMAGE_REDUCTION,
        DAMAGE_REDUCTION_PERCENT,
        FLICK,
        IGNORE_WALL,
        /// <summary>
        /// IGNORE_WALL is 8, so no member takes 9; TRIGGER_MAGIC is 11, and later members count on
        /// from there.
        /// </summary>
        TRIGGER_BULLET = 10,
        TRIGGER_MAGIC,
        FROZEN,
        SELF_HURT,
        PERCENT_HP,
        EFFECTSWRAPPER,
        CHARM_EFFECT,
        ATTR_BUFF,
        LEECH_BUFF,
        DAMAGEIMMUNE,
        EXTRAHP,
        THRON,
        FURY_RECOVER,
        PERCENT_RECOVER,
        CDDELAY,
        RANDOM_SKILL,
        EXCHANGE_HP
	}
}
