/*
 * Holds a skill's definition for each level: lists of trigger, effect and filter IDs, each with a
 * matching list of string-array arguments, plus a filter strategy and per-level sets of trigger
 * and affected effect names. A loader calls the add methods. Each one appends an ID and a null
 * argument slot and returns that slot's index, which the loader then passes to the matching set
 * method. Readers ask for a level and fall back to the nearest lower level that holds data, so a
 * higher level only needs to define what differs. Running past level 0 throws for most getters,
 * returns null for the name sets and reads level 0 for effect attributes.
 */
using System.Collections.Generic;
using UnityEngine;
using CYMEZO.Game;

namespace model.skill
{
    public class SkillResource
    {
        private string skillName;
        private bool _isAura;
        private InnerSkillLevelInfo[] levelInfo;
        /// <summary>
        /// Aura arguments are shared by all levels and stay null until setAuraArgs is called.
        /// </summary>
        private string[] auraArgs = null;
        //technique part
        private HashSet<string>[] triggerEfx;
        private HashSet<string>[] affectedEfx;
        //skill
        private SkillType skillType;

        public SkillResource(int totalLevel)
        {
            // Levels are zero-based array indexes, so valid levels run from 0 to totalLevel - 1.
            // Every list is created empty here, so the add methods and the Count checks in the
            // getters never meet null.
            this.levelInfo = new InnerSkillLevelInfo[totalLevel];
            for (var i = 0; i < this.levelInfo.Length; i++)
            {
                this.levelInfo[i] = new InnerSkillLevelInfo();
                this.levelInfo[i].triggers = new List<int>();
                this.levelInfo[i].effects = new List<int>();
                this.levelInfo[i].filters = new List<int>();

                this.levelInfo[i].effectArgs = new List<string[]>();
                this.levelInfo[i].filterArgs = new List<string[]>();
                this.levelInfo[i].triggerArgs = new List<string[]>();
                this.levelInfo[i].effectAttr = new List<string[]>();
            }
            triggerEfx = new HashSet<string>[totalLevel];
            affectedEfx = new HashSet<string>[totalLevel];
        }

        public void setSkillType(SkillType skill)
        {
            skillType = skill;
        }

        public SkillType getSkillType()
        {
            return skillType;
        }

        /// <summary>
        /// Creates the level's set on first use. Adding a name that is already present leaves the
        /// set unchanged.
        /// </summary>
        public void addTriggerEfx(int level, string efxName)
        {
            if (triggerEfx[level] == null)
            {
                triggerEfx[level] = new HashSet<string>();
            }
            triggerEfx[level].Add(efxName);
        }

        public void addAffectedEfx(int level, string affectedEfxName)
        {
            if (affectedEfx[level] == null)
            {
                affectedEfx[level] = new HashSet<string>();
            }
            affectedEfx[level].Add(affectedEfxName);
        }

        /// <summary>
        /// Walks down from level to the first non-null set and returns that set itself, not a copy.
        /// Example: with sets at levels 0 and 2, a request for level 3 returns level 2's set; with
        /// no set at or below the level, the result is null.
        /// </summary>
        public HashSet<string> getTriggerEfx(int level)
        {

            int st = level;
            while (st >= 0)
            {
                if (triggerEfx[st] == null)
                {
                    st--;
                }
                else
                {
                    break;
                }
            }
            if (st < 0)
            {
                return null;
            }
            return triggerEfx[st];
        }

        public HashSet<string> getAffectedEfx(int level)
        {
            int st = level;
            while (st >= 0)
            {
                if (affectedEfx[st] == null)
                {
                    st--;
                }
                else
                {
                    break;
                }
            }
            if (st < 0)
            {
                return null;
            }
            return affectedEfx[st];
        }

        public void setSkillName(string skillName)
        {
            this.skillName = skillName;
        }

        public string getSkillName()
        {
            return skillName;
        }

        /// <summary>
        /// Appends a null argument slot together with the ID, so triggerArgs stays the same length
        /// as triggers. The returned index is the idx to pass to setTriggerArg and getTriggerArg.
        /// </summary>
        public int addTrigger(int level, int triggerID)
        {
            this.levelInfo[level].triggers.Add(triggerID);
            this.levelInfo[level].triggerArgs.Add(null);
            return this.levelInfo[level].triggers.Count - 1;
        }

        public int getTriggerCount(int level)
        {
            return this.levelInfo[level].triggers.Count;
        }



        public int getEffectCount(int level)
        {
            return this.levelInfo[level].effects.Count;
        }

        /// <summary>
        /// Adds one slot to both effectArgs and effectAttr, keeping both lists in step with
        /// effects.
        /// </summary>
        public int addEffect(int level, int effectID)
        {
            this.levelInfo[level].effects.Add(effectID);
            this.levelInfo[level].effectArgs.Add(null);
            this.levelInfo[level].effectAttr.Add(null);
            return this.levelInfo[level].effects.Count - 1;
        }

        public int addFilter(int level, int filterID)
        {
            this.levelInfo[level].filters.Add(filterID);
            this.levelInfo[level].filterArgs.Add(null);
            return this.levelInfo[level].filters.Count - 1;
        }

        /// <summary>
        /// The value is stored as the level's filterStrategy, and getEffectStrategy reads it back
        /// through the filter fallback.
        /// </summary>
        public void setEffectStrategy(int level, int effectStrategy)
        {
            if (level >= this.levelInfo.Length)
            {
                Debug.LogError("level exceed max level: " + this.skillName);
            }
            this.levelInfo[level].filterStrategy = effectStrategy;
        }

        /// <summary>
        /// idx must come from addTrigger on the same level; a larger idx makes the List indexer
        /// throw.
        /// </summary>
        public void setTriggerArg(int level, int idx, string[] triggerArg)
        {
            this.levelInfo[level].triggerArgs[idx] = triggerArg;
        }

        public void setFilterArg(int level, int idx, string[] filterArg)
        {
            if (idx >= this.levelInfo[level].filters.Count)
            {
                Debug.LogError("filter arg idx exceed max level: " + this.skillName);
            }
            this.levelInfo[level].filterArgs[idx] = filterArg;
        }

        public void setEffectArg(int level, int idx, string[] effectArg)
        {
            if (idx >= this.levelInfo[level].effectArgs.Count)
            {
                Debug.LogError("effect arg idx exceed max level: " + this.skillName);
            }
            this.levelInfo[level].effectArgs[idx] = effectArg;
        }

        public void setEffectAttr(int level, int idx, string[] effectAttr)
        {
            this.levelInfo[level].effectAttr[idx] = effectAttr;
        }

        /// <summary>
        /// Moves down while the level has no trigger args or its slot idx is null, and throws once
        /// it passes level 0. Example: if level 2 has a null slot 0 and level 1 has that slot set,
        /// a request for level 2 returns level 1's array. Each visited level with a non-empty list
        /// must have at least idx + 1 slots.
        /// </summary>
        public string[] getTriggerArg(int level, int idx)
        {
            while (this.levelInfo[level].triggerArgs.Count == 0 || this.levelInfo[level].triggerArgs[idx] == null)
            {
                level--;
                if (level < 0)
                {
                    throw new System.Exception("error in trigger arg skill id");
                }
            }
            return this.levelInfo[level].triggerArgs[idx];
        }

        /// <summary>
        /// Unlike the other argument getters, this one does not throw when it runs out of levels:
        /// it returns level 0's slot, which may be null.
        /// </summary>
        public string[] getEffectAttr(int level, int idx)
        {
            while (this.levelInfo[level].effectAttr.Count == 0 || this.levelInfo[level].effectAttr[idx] == null)
            {
                level--;
                if (level < 0)
                {
                    level = 0;
                    break;
                }
            }
            return this.levelInfo[level].effectAttr[idx];
        }

        public string[] getEffectArg(int level, int idx)
        {
            while (this.levelInfo[level].effectArgs.Count == 0 || this.levelInfo[level].effectArgs[idx] == null)
            {
                level--;
                if (level < 0)
                {
                    throw new System.Exception("error in effect attr");
                }
            }
            return this.levelInfo[level].effectArgs[idx];
        }

        public string[] getFilterArg(int level, int idx)
        {
            while (this.levelInfo[level].filterArgs.Count == 0 || this.levelInfo[level].filterArgs[idx] == null)
            {
                level--;
                if (level < 0)
                {
                    throw new System.Exception("error in filter arg");
                }
            }
            return this.levelInfo[level].filterArgs[idx];
        }

        /// <summary>
        /// Falls back to the nearest lower level that has any trigger and returns the stored list
        /// itself, so changes made by the caller alter this skill. getEffects and getFilter return
        /// copies instead.
        /// </summary>
        public List<int> getTriggers(int level)
        {
            while (this.levelInfo[level].triggers.Count == 0)
            {
                level--;
                if (level < 0)
                {
                    throw new System.Exception("error in triggers");
                }
            }
            return this.levelInfo[level].triggers;
        }

        public List<int> getEffects(int level)
        {
            while (this.levelInfo[level].effects.Count == 0)
            {
                level--;
                if (level < 0)
                {
                    throw new System.Exception("error in effects id");
                }
            }
            List<int> l = new List<int>();
            foreach (int id in levelInfo[level].effects)
            {
                l.Add(id);
            }
            return l;
        }

        public List<int> getFilter(int level)
        {
            while (this.levelInfo[level].filters.Count == 0)
            {
                level--;
                if (level < 0)
                {
                    throw new System.Exception("error in filter id");
                }
            }
            List<int> l = new List<int>();
            foreach (int id in levelInfo[level].filters)
            {
                l.Add(id);
            }
            return l;
        }

        /// <summary>
        /// The fallback checks the filters list, so a level without filters takes its strategy from
        /// the nearest lower level that has filters, even if a strategy was set on it. Example:
        /// with strategies set on levels 0 and 1 but filters only on level 0, level 1 returns level
        /// 0's strategy.
        /// </summary>
        public int getEffectStrategy(int level)
        {
            while (this.levelInfo[level].filters.Count == 0)
            {
                level--;
                if (level < 0)
                {
                    throw new System.Exception("error in effect strategy");
                }
            }
            return this.levelInfo[level].filterStrategy;
        }

        public void setAuraArgs(string[] auraArg)
        {
            auraArgs = auraArg;
        }

        public string[] getAuraArgs()
        {
            return auraArgs;
        }



        public void setAura(bool isAura)
        {
            this._isAura = isAura;
        }

        public bool isAura()
        {
            return this._isAura;
        }

        /// <summary>
        /// Storage for one level. Each argument list and effectAttr is index-aligned with its ID
        /// list, so effectArgs[i] and effectAttr[i] belong to effects[i].
        /// </summary>
        private class InnerSkillLevelInfo
        {
            public List<int> triggers;
            public List<int> effects;
            public List<int> filters;
            /// <summary>
            /// Stays 0 until setEffectStrategy is called for the level.
            /// </summary>
            public int filterStrategy;

            public List<string[]> effectArgs;
            public List<string[]> filterArgs;
            public List<string[]> triggerArgs;

            public List<string[]> effectAttr;
        }

    }
}
