/*
 * Applies another skill, given by ID and level, through this effect. If that skill has exactly one
 * trigger and it is a NoConditionTrigger, or IsDirect is set, the skill's effects run updateEffect
 * at once. Otherwise a WrapperSkillListener is attached to the target and fires the effects on
 * each event where the triggers agree. Listeners are kept per target so effectEnd can detach them
 * and end their effects, and with onlyOnce a listener ends everything and unsubscribes after its
 * first firing.
 */
using System;
using System.Collections.Generic;
using COTK.Models;
using OBRONEX.BattleModel;

namespace model.skill.skillImpl
{
    public class EffectsWrapper : IEffect
    {
        private List<IBattleUnit> targets;
        private Skill skill;
        private int _skillID;
        private int _skillLevel;
        /// <summary>
        /// When true, a listener ends its effects and the wrapper and unsubscribes after its first
        /// firing.
        /// </summary>
        private bool _onlyOnce;
        /// <summary>
        /// When true, the skill is built once in the constructor; when false, effectOn builds a new
        /// one for each target.
        /// </summary>
        private bool _ownerOriented;
        private bool _IsDirect;



        /// <summary>
        /// Observer on one target unit. It takes the effects array from its skill when created and
        /// keeps it, and that array is also what effectEnd ends.
        /// </summary>
        class WrapperSkillListener : IObserver<GameEvent>
        {
            private EffectsWrapper wrapper;
            private Skill skill;
            public IEffect[] effects;
            private bool _onlyOnce;

            public WrapperSkillListener(EffectsWrapper externalWrapper, Skill skill, bool onlyOnce)
            {
                this.wrapper = externalWrapper;
                this.skill = skill;
                if (skill != null)
                {
                    this.effects = skill.getEffects();
                }
                this._onlyOnce = onlyOnce;
            }

            public void update(IObservable<GameEvent> notifier, GameEvent evt)
            {
                if (wrapper != null)
                {
                    // Every trigger is asked, with no early exit, so triggers whose IsTrigger has
                    // side effects, such as CDTrigger starting its clock, all see the event.
                    // Triggers are only checked when the notifier is a HeroUnitModel; for any
                    // other notifier isActivated stays true and the effects fire.
                    bool isActivated = true;
                    foreach (ITrigger trigger in this.skill.getTriggers())
                    {
                        if (notifier is HeroUnitModel)
                        {
                            HeroUnitModel enemy = (HeroUnitModel)notifier;
                            if (!trigger.IsTrigger(enemy, evt))
                            {
                                isActivated = false;
                            }
                        }
                    }

                    if (isActivated && this.effects != null)
                    {
                        foreach (IEffect ie in this.effects)
                        {
                            ie.updateEffect();
                        }

                        // The order is: the skill's effects end, then the wrapper ends, then its
                        // interrupt callback runs, then this listener leaves the notifier.
                        // listenerMapping is not changed here and still holds the listener until
                        // effectEnd for that target.
                        if (this._onlyOnce)
                        {
                            foreach (IEffect ie in this.effects)
                            {
                                ie.effectEnd();
                            }
                            wrapper.effectEnd();
                                         
                            wrapper.interruptCallback();

                            notifier.removeObserver(this);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Holds every listener attached to each target, so effectEnd can detach all of them.
        /// Entries are added only on the listener path, never on the immediate path.
        /// </summary>
        private Dictionary<IBattleUnit, List<WrapperSkillListener>> listenerMapping = new Dictionary<IBattleUnit, List<WrapperSkillListener>>();

        /// <summary>
        /// 构造函数，skillID，Level确定了封装了的技能
        /// </summary>
        /// <param name="skillID">Skill I.</param>
        /// <param name="level">Level.</param>
        /// <param name="owner">Owner.</param>
        /// <param name="onlyOnce">If set to <c>true</c> only once.</param>
        /// <param name="ownerOriented">If set to <c>true</c> 效果发动者为武将本身 .</param>
        public EffectsWrapper(int skillID, int level, HeroUnitModel owner, bool onlyOnce = false, bool ownerOriented = true,bool IsDirect = false) : base(owner)
        {
            // The skill is built here only in the owner-oriented case, with a null target. When
            // ownerOriented is false, skill stays null until effectOn.
            if (ownerOriented)
            {
				this.skill = GameManager.getInstance().getSkillFactory().createSkill(owner, skillID, level, null);
                if (owner != null)
                {
                    owner.removeSkill(this.skill);
                }
            }
            this._skillID = skillID;
            this._skillLevel = level;
            this._IsDirect = IsDirect;
            this._onlyOnce = onlyOnce;
            this._ownerOriented = ownerOriented;
        }

        public override void effectOn(IBattleUnit attackable)
        {
            // When ownerOriented is false, a fresh skill is built on each application, with the
            // hero target when there is one. This replaces the wrapper's skill; earlier listeners
            // keep reading triggers from their own.
            if (!_ownerOriented)
            {
                HeroUnitModel heroModel = null;
                if (attackable is HeroUnitModel)
                {
                    heroModel = (HeroUnitModel)attackable;
                }
				this.skill = GameManager.getInstance().getSkillFactory().createSkill(heroOwner, _skillID, _skillLevel, heroModel);
                heroOwner.removeSkill(this.skill);
            }
            if (skill != null)
            {
                // && binds tighter than ||, so IsDirect alone is enough to take the immediate path
                // whatever the triggers are. The immediate path registers nothing, so effectEnd
                // finds no listener for that target.
                if (skill.getTriggers().Count == 1
                    && skill.getTriggers()[0] is NoConditionTrigger || this._IsDirect
                )
                {

                    IEffect[] effects = this.skill.getEffects();
                    if (effects != null)
                    {
                        foreach (IEffect effect in effects)
                        {
                            effect.updateEffect();
                        }
                    }
                }

                else
                {
                    WrapperSkillListener observer = new WrapperSkillListener(this, this.skill, this._onlyOnce);
                    attackable.addObserver(observer);

                    if (this.listenerMapping != null) {
                        if (this.listenerMapping.ContainsKey(attackable))
                        {
                            this.listenerMapping[attackable].Add(observer);
                        }
                        else
                        {
                            List<WrapperSkillListener> listenerList = new List<WrapperSkillListener>();
                            listenerList.Add(observer);
                            this.listenerMapping.Add(attackable, listenerList);
                        }   

                    }

                }
            }
        }

        public override void effectEnd(IBattleUnit attackable, bool triggerNext = true)
        {
            // Runs the base end first, then removes each listener for the target and ends its
            // stored effects with the same triggerNext. A target without listeners only gets the
            // base end.
            base.effectEnd(attackable, triggerNext);
            if (listenerMapping.ContainsKey(attackable))
            {
                List<WrapperSkillListener> listenerList = listenerMapping[attackable];
                if (listenerList != null)
                {
                    foreach (WrapperSkillListener listenerUnit in listenerList)
                    {
                        attackable.removeObserver(listenerUnit);
                        IEffect[] effects = listenerUnit.effects;
                        if (effects != null)
                        {
                            foreach (IEffect effect in effects)
                            {
                                effect.effectEnd(attackable, triggerNext);
                            }
                        }
                    }
                    listenerMapping.Remove(attackable);
                }
            }
        }
    }
}
