/*
 * Couples a hero's triggers with its effects and, as an event observer, decides when the skill
 * fires. On each event, the skill fires if every trigger agrees and some effect has targets, or if
 * no targets are allowed. A Normal skill then locks targets, shows its range and announces
 * EVT_SKILLSHOW, and the hero controller later calls Affect through callbacks wired in setEnable.
 * A Leader skill hands TriggerSkillEffect to the controller in an EVT_AURA event, and any other
 * type applies its effects at once. Affect rolls a hit chance per effect and then releases the
 * target locks.
 */
using COTK.Controllers;
using COTK.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using OBRONEX.BattleModel;
using CYMEZO.Game;
using model.skill.skillImpl;

namespace model.skill
{
	public class Skill : IObserver<GameEvent>
	{
		private List<ITrigger> triggers;

		private List<IEffect> efx;

		private int skillID;

		private int skillLevel;

		private bool enable;

		private Transform root;

		private string _name;

		private SkillType _skillType;

		private IFilter showFilter;

		private bool _allowNoTargets;

		/// <summary>
		/// Re-entry guard: update only proceeds at zero, so events raised while it is processing
		/// are ignored by this skill.
		/// </summary>
		private int updateCallTimes;

		private SkillSource skillSource;

		/// <summary>
		/// Set when the skill was fired by EVT_TRIGGER_SKILL; then triggers are not reset in
		/// onShowOver and no BATTLE_SKILLOVER event is sent.
		/// </summary>
		private bool triggerForFree;

		public HeroUnitModel owner
		{
			get;
			private set;
		}

		/// <summary>
		/// Percent hit chance tested in Affect.
		/// </summary>
		public int HitVal
		{
			get;
			set;
		}

		public bool allowNoTargets
		{
			get
			{
				return this._allowNoTargets;
			}
			set
			{
				this._allowNoTargets = value;
			}
		}

		public SkillType skillType
		{
			get
			{
				return this._skillType;
			}
			set
			{
				this._skillType = value;
			}
		}

		public Skill(HeroUnitModel owner, SkillSource sklSource)
		{
			this.triggers = new List<ITrigger>();
			this.skillSource = sklSource;
			this.efx = new List<IEffect>();
			this.enable = false;
			this.owner = owner;
		}

		public void hideRange()
		{
			if (this.showFilter != null)
			{
				try
				{
					this.showFilter.hideRange();
				}
				catch (Exception exception)
				{
					Debug.LogException(exception);
				}
			}
		}

		public void showRange()
		{
			if (this.showFilter != null)
			{
				// Any filter shown earlier is hidden before a new one is picked.
				this.hideRange();
			}
			HashSet<IFilter> hashSet = new HashSet<IFilter>();
			foreach (IEffect current in this.efx)
			{
				foreach (IFilter current2 in current.getFilters())
				{
					if (current2 != null)
					{
						hashSet.Add(current2);
					}
				}
			}
			IFilter iFilter = null;
			IFilter firstFilter = null;
			// The first Range or Rect filter met while enumerating the set wins, otherwise the
			// first filter met; only Normal skills display it.
			foreach (IFilter current3 in hashSet)
			{
				if (firstFilter == null)
				{
					firstFilter = current3;
				}
				if (current3 is RangeFilter || current3 is RectFilter)
				{
					iFilter = current3;
					break;
				}
			}
			if (iFilter != null)
			{
				this.showFilter = iFilter;
			}
			else
			{
				this.showFilter = firstFilter;
			}
			if (this.showFilter != null && this._skillType == SkillType.Normal)
			{
				this.showFilter.showRange();
			}
		}

		public string name
		{
			get
			{
				return this._name;
			}
			set
			{
				this._name = value;
			}
		}

		public bool isEnable()
		{
			return this.enable;
		}

		public IEffect[] getEffects()
		{
			return this.efx.ToArray();
		}

		public List<ITrigger> getTriggers()
		{
			return this.triggers;
		}

		public void setEnable(bool enable, Transform owner)
		{
			this.enable = enable;
			this.root = owner;
			// Every effect gets the render root as its owner layer, which IsStillWork checks.
			foreach (IEffect current in this.efx)
			{
				current.setOwner(this.root);
			}
			foreach (ITrigger current2 in this.getTriggers())
			{
				if (current2 != null)
				{
					current2.SetEnable(enable);
				}
			}
			// Only Normal skills on a HeroController get the release, cost and prepare-over
			// callbacks; other types fire through update instead.
			if (this.owner.getController() is HeroController && this._skillType == SkillType.Normal)
			{
				HeroController heroController = (HeroController)this.owner.getController();
				heroController.SetOnSkillRelease(new Action(this.Affect));
				heroController.SetCostSkill(new Action(this.onShowOver));
				heroController.SetSkillPrepareOver(new Action<bool>(this.onPrepareOver));
				return;
			}
			if (!(this.owner.getController() is HeroController))
			{
				Debug.LogError("wrong controller : " + this.owner.getController().GetType().ToString());
			}
		}

		private void onPrepareOver(bool interrupted)
		{
			if (interrupted)
			{
				this.hideRange();
			}
		}

		public void setSkillID(int skillID)
		{
			this.skillID = skillID;
		}

		public void setSkillLevel(int skillLevel)
		{
			this.skillLevel = skillLevel;
		}

		public int getSkillID()
		{
			return this.skillID;
		}

		public int getSkillLevel()
		{
			return this.skillLevel;
		}

		public void addTrigger(ITrigger trigger)
		{
			this.triggers.Add(trigger);
		}

		public void addEffect(IEffect effect)
		{
			this.efx.Add(effect);
		}

		public bool isAura()
		{
			// An aura skill holds exactly one effect and it is an IAura.
			return this.efx.Count == 1 && this.efx[0] is IAura;
		}

		protected void Affect()
		{
			if (this._skillType == SkillType.Normal)
			{
				this.owner.ResetCDTime();
			}
			if (!string.IsNullOrEmpty(this.skillSource.TriggerSound))
			{
				AudioManager.getInstance().PlaySound(this.skillSource.TriggerSound, false);
			}
			this.hideRange();
			foreach (IEffect current in this.efx)
			{
				// A fresh roll per effect, scaled by 100 and compared with HitVal: a roll of 0.25
				// passes HitVal 30 and a roll of 0.5 does not. TrigBulletEffect skips the roll.
				float num = (float)GameManager.getInstance().battleManager.battleEnvironment.RandNextDouble();
				if (current is model.skill.skillImpl.TrigBulletEffect || num * 100f <= (float)this.HitVal)
				{
					current.updateEffect();
					this.owner.AddTriggeredEffect(current);
				}
				// Unlocked even when the roll fails, undoing the LockTargets done in update.
				current.UnLockTargets();
			}
			if (this._skillType == SkillType.Normal && !this.triggerForFree)
			{
				GameEvent gameEvent = new GameEvent(EventConstants.BATTLE_SKILLOVER);
				gameEvent.addArgs(this.owner);
				GameManager.getInstance().battleManager.battleEnvironment.dispatchEvent(gameEvent);
			}
		}

		protected void onShowOver()
		{
			if (!this.triggerForFree)
			{
				foreach (ITrigger current in this.triggers)
				{
					current.ResetTrigger();
				}
			}
		}

		public bool canAffect()
		{
			bool result = false;
			// Every effect is queried; the skill also needs a living, active owner.
			foreach (IEffect current in this.efx)
			{
				if (current.canAffect(null))
				{
					result = true;
				}
			}
			return this.owner != null && this.owner.getHP() > 0 && this.owner.isActive() && result;
		}

		public int getCost()
		{
			if (this.triggers != null)
			{
				// Cost is the first CDTrigger's totalCD rounded to an int, so 7.4 gives 7; with no
				// such trigger it is 0.
				foreach (ITrigger current in this.triggers)
				{
					if (current != null)
					{
						if (current is CDTrigger)
						{
							CDTrigger cDTrigger = (CDTrigger)current;
							return Mathf.RoundToInt((float)cDTrigger.totalCD);
						}
					}
				}
			}
			return 0;
		}

		private void TriggerSkillEffect()
		{
			this.Affect();
			foreach (ITrigger current in this.triggers)
			{
				current.ResetTrigger();
			}
		}

		public void Reset()
		{
			// Only passive skills end their effects on reset.
			if (this.skillType == SkillType.Passive)
			{
				foreach (IEffect current in this.efx)
				{
					current.effectEnd();
				}
			}
		}

		public void update(IObservable<GameEvent> notifier, GameEvent evt)
		{
			// EVT_SKILLSHOW events are ignored, and the skill needs a root from setEnable plus an
			// active owner and controller.
			if (!evt.getName().Equals(EventConstants.EVT_SKILLSHOW) && 
				this.root != null && 
				this.owner.isActive() && 
				this.owner.getController().isActive() && 
				this.updateCallTimes == 0)
			{
				this.updateCallTimes++;
				if (this.enable)
				{
					bool flag = true;
					// Stops at the first trigger that declines, so later triggers are not asked
					// for this event.
					foreach (ITrigger current in this.triggers)
					{
						if (!current.IsTrigger(this.owner, evt))
						{
							flag = false;
							break;
						}
					}
					bool flag2 = false;
					if (flag)
					{
						foreach (ITrigger current2 in this.triggers)
						{
							// Triggers stay disabled while effects are probed and fired and are
							// re-enabled in both branches below.
							current2.SetEnable(false);
						}
						HashSet<IBattleUnit> hashSet = new HashSet<IBattleUnit>();
						foreach (IEffect current3 in this.efx)
						{
							if (current3.canAffect(hashSet))
							{
								flag2 = true;
							}
						}
						// The owner is dropped so that only other units decide the facing below.
						hashSet.Remove(this.owner);
						if (flag2 || this.allowNoTargets)
						{
							foreach (IEffect current4 in this.efx)
							{
								foreach (ITrigger current5 in this.triggers)
								{
									current5.ProcessTriggeredEffect(current4);
								}
							}
							this.triggerForFree = false;
							if (this._skillType == SkillType.Normal)
							{
								foreach (IEffect current6 in this.efx)
								{
									current6.LockTargets();
								}
								if (hashSet.Count == 1)
								{
									// Facing a lone target with y zeroed keeps the turn flat:
									// owner (1,0,1) and target (5,2,3) give direction (4,0,2).
									Vector3 direction = hashSet.FirstOrDefault<IBattleUnit>().getPosition() - this.owner.getPosition();
									direction.y = 0f;
									this.owner.getController().setDirection(direction);
								}
								this.showRange();
								GameEvent gameEvent = new GameEvent(EventConstants.EVT_SKILLSHOW);
								gameEvent.addArgs(this.owner);
								// Argument order is owner, show-over callback or null, name,
								// skill.
								if (evt.getName() != EventConstants.EVT_TRIGGER_SKILL)
								{
									gameEvent.addArgs(new Action(this.onShowOver));
								}
								else
								{
									// A chained trigger passes no callback, so triggers are not
									// reset after the show.
									this.triggerForFree = true;
									gameEvent.addArgs(null);
									BattleEvent battleEvent = new BattleEvent(BattleEventType.CHAIN_TRIGGERED);
									battleEvent.AddArg(TxtConstants.TXT_CHAIN_SKILL);
									this.owner.character.NotifyAll(battleEvent);
								}
								gameEvent.addArgs(this.name);
								gameEvent.addArgs(this);
								if (this.owner != null)
								{
									this.owner.NotifyAll(gameEvent);
								}
							}
							else if (this.skillType == SkillType.Leader)
							{
								GameEvent gameEvent2 = new GameEvent(EventConstants.EVT_AURA);
								gameEvent2.addArgs(new Action(this.TriggerSkillEffect));
								gameEvent2.addArgs(this.name);
								if (this.owner != null)
								{
									this.owner.getController().onEvent(gameEvent2);
								}
							}
							else
							{
								this.TriggerSkillEffect();
							}
							using (List<ITrigger>.Enumerator enumerator5 = this.triggers.GetEnumerator())
							{
								while (enumerator5.MoveNext())
								{
									ITrigger current7 = enumerator5.Current;
									current7.SetEnable(true);
								}
							}
						}
						else
						{
							foreach (ITrigger current8 in this.triggers)
							{
								current8.SetEnable(true);
							}
						}
					}
				}
				this.updateCallTimes--;
			}
		}
	}
}
