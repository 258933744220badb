/*
 * Extension helpers for skill data. GetSkillLevel finds the entry for a level, falling back to the
 * nearest lower level that exists. It then fills each empty effect name or empty list from a lower
 * level that has one. GetMobSkillLevel turns experience into a level using the skill's curve.
 */
using CYMEZO.Game;
using DrasaNia.Framework;
using System.Linq;

public static class SkillHelper {
    /// <summary>
    /// Returns null when no entry exists at or below the requested level. The found entry is
    /// modified in place, so any filled-in values stay on that item in SkillLevelList.
    /// </summary>
    public static SkillLevel GetSkillLevel(this SkillSource skillSource, int level) {
        SkillLevel s = skillSource.SkillLevelList.Find(l => l.Level == level);
        // Steps down one level at a time; asking for 5 when only levels 1 and 3 exist returns
        // level 3. The search stops after trying level 0.
        while(s == null && level > 0) {
            level --;
            s = skillSource.SkillLevelList.Find (l => l.Level == level);
        }
        if(s != null) {
            if(string.IsNullOrEmpty(s.TriggerEfx)) {
                // level now holds the level actually found, so only that level and lower ones are
                // searched. LastOrDefault takes the last match in list order, and falls back to a
                // new SkillLevel's defaults when nothing matches.
                SkillLevel ss = skillSource.SkillLevelList.Where(ss1 => ss1.Level <= level && !string.IsNullOrEmpty(ss1.TriggerEfx)).LastOrDefault() ?? new SkillLevel();
                s.TriggerEfx = ss.TriggerEfx;
            }
            if(string.IsNullOrEmpty(s.AffectedEfx)) {
                SkillLevel ss = skillSource.SkillLevelList.Where(ss1 => ss1.Level <= level && !string.IsNullOrEmpty(ss1.AffectedEfx)).LastOrDefault() ?? new SkillLevel();
                s.AffectedEfx = ss.AffectedEfx;
            }
            if(s.TriggerList.Count == 0) {
                SkillLevel ss = skillSource.SkillLevelList.Where(ss1 => ss1.Level <= level && ss1.TriggerList.Count > 0).LastOrDefault() ?? new SkillLevel();
                // The list is shared by reference with the level it came from, not copied.
                s.TriggerList = ss.TriggerList;
            }
            if(s.EffectList.Count == 0) {
                SkillLevel ss = skillSource.SkillLevelList.Where(ss1 => ss1.Level <= level && ss1.EffectList.Count > 0).LastOrDefault() ?? new SkillLevel();
                s.EffectList = ss.EffectList;
            }
            if(s.FilterList.Count == 0) {
                SkillLevel ss = skillSource.SkillLevelList.Where(ss1 => ss1.Level <= level && ss1.FilterList.Count > 0).LastOrDefault() ?? new SkillLevel();
                s.FilterList = ss.FilterList;
            }
        }
        return s;
    }
    
    /// <summary>
    /// Returns the highest level whose curve threshold the experience has reached; for example,
    /// thresholds 0, 100, 250 with exp 150 give level 2. Experience at or past every threshold
    /// returns the top level; below the level-1 threshold returns 0.
    /// </summary>
    public static int GetMobSkillLevel(this MobSkill skill, int exp) {
        for(int i = 1; i <= skill.Data.TotalLevel; i++) {
            // Each threshold is the curve evaluated at level i out of TotalLevel.
            int e = skill.Data.ExpCurve.GetCurveValue(i, skill.Data.TotalLevel);
            if(e > exp) {
                return i - 1;
            }
        }
        return skill.Data.TotalLevel;
    }
}
