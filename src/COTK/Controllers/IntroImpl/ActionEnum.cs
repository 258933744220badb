/*
 * Lists intro action kinds. None has an explicit value, so each is numbered by its position from
 * 0: FOCUS is 0 and LOADBATTLE is 1. Inserting or reordering members changes the number of every
 * member after it.
 */
using UnityEngine;


namespace COTK.Controllers.IntroImpl
{
    public enum ActionEnum
    {
        FOCUS,
        LOADBATTLE,
        INSERTANIME,
        INSERTDIALOGS,
        LOADMAINSCENE,
        NICKNAME,
        PASS_THROUGH,
        CLEAR_FORMATION,
        HILIGHT_FOCUS,
        HILIGHT_CANCEL,
        FURY_EDGE_HIDE,
        FURY_EDGE_RESTORE,
        RETURN_TOMAIN,
        FORCE_OPENRIGHTMENU,
        DRAG_TUTORIAL,
        FOCUS_WITHOUTCLICK,
        SKILL_BAR_SWITCHER,
        CLEAR_LAST_POSITION,
        LONG_PRESS_ACTION,
        BATTLE_PAUSE_RESTORE,
        BOSS_DIALOG_ACTION,
        SET_NONE_FORMATION,
        SKIP_INTRO,
        NONFORCE_FOCUS,
        FORCEFOCUS_WITHOUTSHIELD,
        DYNAMIC_FOCUS
    }
}
