/*
 * Drives a hero unit in battle as a state machine indexed by BattleUnitState. The constructor
 * builds the state objects and subscribes to the model's state changes, so each setState call
 * switches to the matching object. It also observes the character's attribute events and the
 * hero's game events. act forces death once HP runs out, runs the updaters and the base act while
 * the controller is active, and always updates the renderer. The skill flow works through two
 * stored callbacks that other code installs and later triggers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using utils;
using COTK.Game;
using COTK.Helpers;
using COTK.Models;
using COTK.Models.Enumerations;
using COTK.Controller;

using model;

namespace COTK.Controllers
{
	public class HeroController : BattleUnitController, model.IObserver<OBRONEX.BattleModel.BattleEvent>, model.IObserver<GameEvent>
	{
		private static int CONTROLLER_ID = 0;

		protected HeroUnitModel heroModel;
		private int controllerID;

		List<IUnitUpdater> updater;
        
        /// <summary>
        /// Must be set through SetAnimationStateAdapter before an attack-frequency change arrives,
        /// because the BattleEvent update uses it without a null check.
        /// </summary>
        private BaseAnimationStateAdapter adapter;

        private System.Action<bool> onSkillShowOver;

        private System.Action costSkill;

		public HeroController(HeroUnitModel model) : base(model)
		{
            root = model.getRoot();

            // Observing both the character and the model is what feeds the two update overloads
            // below.
            model.character.addObserver(this);
            model.addObserver(this);
			heroModel = model;

            // There is one slot per enum value. Any value not assigned below stays null.
            int length = Enum.GetValues(typeof(BattleUnitState)).Length;
            states = new IBattleState[length];
            updater = new List<IUnitUpdater>();
            
			states[(int)BattleUnitState.ATTACK]  = new MovableAttackState(this, BattleUnitState.READY);
            states[(int)BattleUnitState.BEKILLED]  = new BeAttackedState(this);
			states[(int)BattleUnitState.READY]= new PVEReadyState(this, BattleUnitState.WALK);
			states[(int)BattleUnitState.DIE]= new DieState(this);
			// PREPARE and SKILLSHOW get separate SkillShowState instances. WINWALK reuses the
			// ready logic that leads to WALK.
			states[(int)BattleUnitState.PREPARE]= new SkillShowState(this);
            states[(int)BattleUnitState.SKILLSHOW] = new SkillShowState(this);
			states[(int)BattleUnitState.WALK]   = new MoveState(this, 10);
			states[(int)BattleUnitState.WINWALK] = new PVEReadyState(this, BattleUnitState.WALK);
			states[(int)BattleUnitState.SKILL]	= new SkillState(this);
			states[(int)BattleUnitState.CHEER] = new CheerState(this);
            states[(int)BattleUnitState.IDLE] = new IdleState(this);
            
            // From here on each model state change runs onHeroStateChanged, which looks the state
            // up by the enum's integer value.
            heroModel.addOnStateChanged(new OnStateChanged(onHeroStateChanged));
            
            heroModel.character.addObserver(new BeAttackListener(heroModel));
		}

		private void onHeroStateChanged(BattleUnitState state)
		{
			changeState (states[(int)state]);
		}

		public override void act()
		{
			// Death is detected here rather than inside a state. Once HP is at or below 0 and the
			// state is not yet DIE, skills, cooldowns, the renderer and triggered effects are
			// reset before DIE is entered. active is forced true so the block below still runs for
			// a hero that had been deactivated.
			if (heroModel.getHP () <= 0 && heroModel.getState() != BattleUnitState.DIE)
            {
                active = true;
                if (heroModel.getMainSkill() != null)
                {
                    heroModel.getMainSkill().hideRange();
                }

				heroModel.ResetAllSkill();
				heroModel.ClearCDTime();
                heroModel.getBattleUnitRenderer().restore();
                heroModel.RemoveTriggeredEffect(false);
                heroModel.setState(BattleUnitState.DIE, false);
                
			}

            if (active)
            {
                // The updaters come from the model, and null entries are skipped.
                foreach (IUnitUpdater iUpdater in heroModel.getUnitUpdater())
                {
                    if (iUpdater != null)
                    {
                        iUpdater.update(heroModel);
                    }
                }

                base.act();
            }
            
            // The renderer is updated on every call, whether or not the controller is active.
            heroModel.getBattleUnitRenderer().update();
		}

        protected virtual void OnAuraTrigger(Action triggerCallback, string auraName)
        {
            if( triggerCallback != null )
            triggerCallback();
        }

        public override void onEvent(GameEvent evt)
        {
            // Events go to the model's observers first, then to the current state, and then to the
            // aura handling below.
            heroModel.NotifyAll(evt);

            if (currentState != null)
            {
                currentState.onEvent(evt);
            }

            // Aura events carry an Action as argument 0 and an optional trigger name as argument
            // 1. With only one argument the name stays empty. The cast throws if argument 0 is not
            // an Action.
            if (evt.getName() == EventConstants.EVT_AURA)
            {
                if (evt.getArgs().Length > 0)
                {
                    Action cb = (Action)evt.getArgs()[0];
                    string trigger = string.Empty;
                    if (evt.getArgs().Length > 1)
                    {
                        trigger = (string)evt.getArgs()[1];
                    }
                    OnAuraTrigger(cb, trigger);
                }
            }
        }

        public override void setDirection(Vector3 dir)
		{
            heroModel.getBattleUnitRenderer().SetDirection(dir);
		}

		public override void move(Vector3 dir, float speedScale=1)
		{
            if (heroModel != null)
            {
                // The step is dir scaled by the hero's speed and speedScale. Transform.Translate
                // applies it in local space by default.
                heroModel.getRoot().Translate(dir * heroModel.getSpeed() * speedScale);
            }
		}

		public override void setPosition(Vector3 position)
		{
            if (heroModel != null)
            {
                heroModel.getRoot().position = position;
            }
		}
        
        #region Animation

        public void SetAnimationStateAdapter(BaseAnimationStateAdapter adapter)
        {
            this.adapter = adapter;
        }

        public BaseAnimationStateAdapter GetAnimationStateAdapter()
        {
            return adapter;
        }

        #endregion


        public void update(model.IObservable<OBRONEX.BattleModel.BattleEvent> notifier, OBRONEX.BattleModel.BattleEvent evt)
        {
            if (evt.eventType == OBRONEX.BattleModel.BattleEventType.ATTR_CHANGED)
            {
                int atrrIndex = (int)evt.GetArgs()[0];

                if (atrrIndex == (int)AttributeIndex.ATTACK_FREQ)
                {
                    // scale is the current attack frequency over its original value, then divided
                    // by attackTime. For example, 1.5 / 1.0 with attackTime 0.5 gives an ATTACK
                    // animation scale of 3.
                    float scale = (float)heroModel.character.attackFreq / ((float)heroModel.character.GetAttributeOrgValue((int)AttributeIndex.ATTACK_FREQ));
                    adapter.SetStateScale(BattleUnitState.ATTACK, scale/heroModel.attackTime);
                }
            }

        }

        public void update(model.IObservable<GameEvent> notifier, GameEvent evt)
        {
            if (evt.getName() == EventConstants.BATTLE_READY)
            {
                // On BATTLE_READY, the battle manager's attribute modifiers for this hero's side
                // are added to the character. A null array adds nothing.
                AttrModifierPair[] attribs = GameManager.getInstance().battleManager.GetAttributeModifiers(heroModel.getGameSide());
                if (attribs != null)
                {
                    foreach (AttrModifierPair attr in attribs)
                    {
                        heroModel.character.AddAttributeAmplifier(attr.attrIndex, attr.modifier, true);
                    }
                }
            }
        }

        /// <summary>
        /// A later call replaces the callback stored earlier.
        /// </summary>
        public void SetSkillPrepareOver(System.Action<bool> skillPrepareOver)
        {
            onSkillShowOver = skillPrepareOver;
        }

        public void SetCostSkill(System.Action costSkill)
        {
            this.costSkill = costSkill;
        }


        public void CostSkill()
        {
            if (null != costSkill)
            {
                costSkill();
            }
        }

        /// <summary>
        /// interrupt is passed straight to the stored callback. If no callback is stored, nothing
        /// happens.
        /// </summary>
        public void SkillPrepareOver(bool interrupt = false)
        {
            if (null != onSkillShowOver)
            {
                onSkillShowOver(interrupt);
            }
        }
    }
}
