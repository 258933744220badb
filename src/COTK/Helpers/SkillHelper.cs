/*
 * Extension helpers for skills: one reads a skill's rounded action-point cost from its definition
 * data for a given level, and the other reports whether every trigger that does not need a user
 * click currently passes.
 */
using System;
using UnityEngine;
using model.skill;
using model;
using model.skill.skillImpl;
using DrasaNia;
using CYMEZO.Game;

namespace COTK.Helpers
{
  public static class SkillHelper
  {
    public static int GetSkillCost(this SkillSource sklSrc, int level)
    {
      var defTriggerTypes = sklSrc.GetTriggerList();
      SkillLevel skillLevel = global::SkillHelper.GetSkillLevel(sklSrc, level);
      // The position of trigger type 3 in the definition list is matched against each level
      // trigger's Index; if none matches, an empty SkillTrigger is used instead.
      int trigIdx = defTriggerTypes.IndexOf(3);
      SkillTrigger skillTrigger = skillLevel.TriggerList.Find(t => { return trigIdx == t.Index; }) ?? new SkillTrigger();
      // Only the first parameter is read, as a float rounded to the nearest int; for example,
      // "3.6" gives 4.
      string[] triggerParams = skillTrigger.GetValueList();

      //action point is rounded

      int cost = Mathf.RoundToInt(float.Parse(triggerParams[0]));

      return cost;
    }

    public static bool IsTriggerAllPassed(this Skill skill)
    {
      foreach (var trigger in skill.getTriggers())
      {
        // A fresh check event is built for each trigger; click triggers are skipped, so a skill
        // with no triggers, or only click triggers, counts as passed.
        GameEvent evt = new GameEvent(EventConstants.EVT_TRIGGER_CHECK);
        if (!(trigger is UserClickTrigger) && !trigger.IsTrigger(skill.owner, evt))
          return false;
      }
      return true;
    }
  }

}
