/*
 * Lists intro condition kinds numbered implicitly from 0. SCENE_LEVEL is 0 and
 * NO_NOTIFIERCONDITION, the last, is 21, so adding members at the end keeps the existing numbers.
 */
using UnityEngine;

namespace COTK.Controllers.IntroImpl
{
    public enum ConditionEnum
    {
        SCENE_LEVEL,
        SKILL_READY,
        CAMPAIGN_LEVEL,
        SCENE_CONDITION,
        HERO_COUNT,
        SCENE_CONQUER,
        BOSS_COND,
        ON_FORMATION,
        HERO_CANEQUIPT,
        HERO_CANPROMOTE,
        HERO_CANEVOLVE,
        QUEST_CANFORWARD,
        HAS_HERO,
        HAS_LEVELREWARD,
        CAN_HERO_EVOLVE,
        HAS_QUEST_TOCOMPLETE,
        TUTORIAL_UNFINISHED,
        HAS_NEWMAIL,
        HAS_NEWELITE,
        LEVEL_LOWERTHAN,
        FRAG_CANMERGE,
        NO_NOTIFIERCONDITION
    }
}
