/*
 * Drives standing auras and timed continuous effects on each update. Aura add and remove requests
 * are queued and merged into the active list at the start of the next update, because IAura.update
 * can request its own removal while that list is being iterated. Continuous effects wait in a
 * priority queue keyed by their next due turn. Update pops records whose turn has passed, ticks or
 * ends them, and then applies queued removals. Pause makes update do nothing until Restore.
 */
using model.skill.skillImpl;
using System;
using System.Collections.Generic;
using utils;

namespace model.skill
{
	public class SkillManager
	{
		protected class EffectRecorder
		{
			/// <summary>
			/// Battle turn after which the effect expires.
			/// </summary>
			public int _timeup;

			public ContinousEffect effect;

			public IBattleUnit target;

			public int endTime
			{
				get
				{
					return this._timeup;
				}
			}

			/// <summary>
			/// Queue key: the sooner of the effect's next tick turn and its expiry.
			/// </summary>
			public int timeup
			{
				get
				{
					return Math.Min(this.effect.getNextTurn(), this._timeup);
				}
			}

			public EffectRecorder(int timeup, ContinousEffect effect, IBattleUnit target)
			{
				this._timeup = timeup;
				this.effect = effect;
				this.target = target;
			}
		}

		protected class EfxRecorderComparator : IComparer<SkillManager.EffectRecorder>
		{
			/// <summary>
			/// Orders records by timeup ascending; equal timeups compare as equal.
			/// </summary>
			public int Compare(SkillManager.EffectRecorder x, SkillManager.EffectRecorder y)
			{
				if (x.timeup < y.timeup)
				{
					return -1;
				}
				if (x.timeup == y.timeup)
				{
					return 0;
				}
				return 1;
			}
		}

		private List<IAura> currentAura;

		private LinkedList<IAura> auraToAdd;

		private LinkedList<IAura> auraToRemove;

		private PriorityQueue<SkillManager.EffectRecorder> collectQueue;

		private List<ContinousEffect> effectToRemove = new List<ContinousEffect>();

		private bool _paused;

		public SkillManager()
		{
			this.currentAura = new List<IAura>();
			this.auraToAdd = new LinkedList<IAura>();
			this.auraToRemove = new LinkedList<IAura>();
			this.collectQueue = new PriorityQueue<SkillManager.EffectRecorder>(new SkillManager.EfxRecorderComparator());
		}

		public void addContinuousEffect(ContinousEffect effect, IBattleUnit target)
		{
			// Expiry is the current turn plus effect.turn; battle turn 5 with effect.turn 3 gives
			// 8.
			this.collectQueue.Add(new SkillManager.EffectRecorder(GameManager.getInstance().battleManager.getTurn() + effect.turn, effect, target));
		}

		public void RemoveContinuousEffect(ContinousEffect effect)
		{
			this.effectToRemove.Add(effect);
		}

		public void Pause()
		{
			this._paused = true;
		}

		public void Restore()
		{
			this._paused = false;
		}

		public void removeAura(IAura aura)
		{
			// A repeated request is ignored, so an aura ending itself twice is queued once.
			if (!this.auraToRemove.Contains(aura))
			{
				this.auraToRemove.AddLast(aura);
			}
		}

		public void addAura(IAura aura)
		{
			if (!this.auraToAdd.Contains(aura))
			{
				this.auraToAdd.AddLast(aura);
			}
		}

		public void clear(bool clearAllAura = true)
		{
			if (clearAllAura)
			{
				this.auraToAdd.Clear();
				this.auraToRemove.Clear();
			}
			// Every queued continuous effect is ended on its target; auras are kept when
			// clearAllAura is false.
			if (this.collectQueue != null)
			{
				while (!this.collectQueue.IsEmpty())
				{
					SkillManager.EffectRecorder effectRecorder = this.collectQueue.Remove();
					if (effectRecorder != null)
					{
						effectRecorder.effect.continousEffectEnd(effectRecorder.target);
					}
				}
			}
			if (clearAllAura)
			{
				foreach (IAura current in this.currentAura)
				{
					current.effectEnd();
				}
				this.currentAura.Clear();
			}
		}

		public void update()
		{
			if (this._paused)
			{
				return;
			}
			if (this.auraToAdd.Count > 0 || this.auraToRemove.Count > 0)
			{
				// Additions are merged before removals, so an aura both added and removed in one
				// batch ends up inactive.
				foreach (IAura current in this.auraToAdd)
				{
					if (!this.currentAura.Contains(current))
					{
						this.currentAura.Add(current);
					}
				}
				foreach (IAura current2 in this.auraToRemove)
				{
					this.currentAura.Remove(current2);
				}
				this.auraToAdd.Clear();
				this.auraToRemove.Clear();
			}
			foreach (IAura current3 in this.currentAura)
			{
				current3.update();
			}
			if (this.collectQueue.Count > 0)
			{
				SkillManager.EffectRecorder effectRecorder = this.collectQueue.Remove();
				int turn = GameManager.getInstance().battleManager.getTurn();
				// The comparison is strict, so a record with timeup 8 is handled once the turn
				// reaches 9.
				while (turn > effectRecorder.timeup)
				{
					// Past expiry the effect ends and is dropped. Otherwise updateNextTurn runs
					// before the re-add, so the record is queued under its new key, and then the
					// effect ticks.
					if (turn > effectRecorder.endTime)
					{
						effectRecorder.effect.continousEffectEnd(effectRecorder.target);
					}
					else
					{
						effectRecorder.effect.updateNextTurn();
						this.collectQueue.Add(effectRecorder);
						effectRecorder.effect.continousEffectOn(effectRecorder.target);
					}
					effectRecorder = null;
					if (this.collectQueue.Count > 0)
					{
						effectRecorder = this.collectQueue.Remove();
						continue;
					}
					break;
				}
				// The first record not yet due is put back.
				if (effectRecorder != null)
				{
					this.collectQueue.Add(effectRecorder);
				}
				foreach (ContinousEffect current4 in this.effectToRemove)
				{
					SkillManager.EffectRecorder effectRecorder2 = null;
					// Scans a snapshot and keeps the last record for this effect; only that one is
					// ended and removed.
					SkillManager.EffectRecorder[] array = this.collectQueue.ToArray();
					for (int i = 0; i < array.Length; i++)
					{
						SkillManager.EffectRecorder effectRecorder3 = array[i];
						if (effectRecorder3 != null && effectRecorder3.effect == current4)
						{
							effectRecorder2 = effectRecorder3;
						}
					}
					if (effectRecorder2 != null)
					{
						current4.continousEffectEnd(effectRecorder2.target);
						this.collectQueue.Remove(effectRecorder2);
					}
				}
				this.effectToRemove.Clear();
			}
		}
	}
}
