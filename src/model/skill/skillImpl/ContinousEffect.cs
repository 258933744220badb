using System;
using System.Collections;
using System.Collections.Generic;
using COTK.Models;
using UnityEngine;

namespace model.skill.skillImpl
{
	/// <summary>
	/// 一个持续时间的效果.
	/// </summary>
    public class ContinousEffect : IEffect, ICloneable
	{
		/// <summary>
		/// The _turn.
		/// </summary>
		private int _turn;
		/// <summary>
		/// 被包装的效果
		/// </summary>
		private IEffect effectWrap;
		/// <summary>
		/// 效果产生的时间间隔
		/// </summary>
		private int turnPeriod;
		
		private int _nextTurn;

        protected Queue<List<Transform>> addedQueue;

		/// <summary>
		/// Initializes a new instance of the <see cref="model.skill.skillImpl.ContinousEffect"/> class.
		/// </summary>
		/// <param name="wrap">被包装的效果</param>
		/// <param name="timeLast">时长</param>
		/// <param name="owner">Owner.</param>
		/// <param name="freq">The freq.</param>
		public ContinousEffect (IEffect wrap, float timeLast, HeroUnitModel owner, float freq = 0) : base(owner)
		{
			addedQueue = new Queue<List<Transform>> ();
			// Duration and frequency are in seconds, converted to ticks at 30 per second. A freq
			// of 0 means the effect never repeats, and int.MaxValue marks that case.
			this._turn = (int)(timeLast / 0.033333335f);
			this.effectWrap = wrap;
			if (freq == 0) {
				this.turnPeriod = int.MaxValue;
			} else {
				this.turnPeriod = (int)(freq / 0.033333335f);
			}
			this._nextTurn = GameManager.getInstance ().battleManager.getTurn ();
		}

		/// <summary>
		/// Gets or sets the turn.
		/// </summary>
		/// <value>The turn.</value>
		public int turn {
			get {
				return _turn;
			}
			set{ _turn = value;}
		}

		/// <summary>
		/// Gets the next turn.
		/// </summary>
		/// <returns>The next turn.</returns>
		public int getNextTurn ()
		{
			return this._nextTurn;
		}

		/// <summary>
		/// 更新下一次触发的时间.
		/// </summary>
		public void updateNextTurn ()
		{
			if (turnPeriod < int.MaxValue) {
				this._nextTurn += turnPeriod;
			}
		}

		/// <summary>
		/// Effects the on.
		/// </summary>
		/// <param name="attackable">Attackable.</param>
		public override void effectOn (IBattleUnit attackable)
		{
			//setup for continue effect
			if (turnPeriod < int.MaxValue) {
				// The clone taken after this point captures this _nextTurn. Without a period it is
				// int.MaxValue, so updateNextTurn leaves it unchanged.
				this._nextTurn = GameManager.getInstance ().battleManager.getTurn () + turnPeriod; 
			} else {
				this._nextTurn = int.MaxValue;
			}
			// A shallow clone is registered. It shares effectWrap and addedQueue with this
			// instance.
			ContinousEffect registered = (ContinousEffect)this.Clone();
			GameManager.getInstance ().getSkillManager ().addContinuousEffect (registered, attackable);
			//setup wrapped continuous effect
			if (effectWrap != null) {
				this.effectWrap.effectOn (attackable);
				//setup auto remove
				effectWrap.SetInterruptCallback (() => 
				{
					GameManager.getInstance().getSkillManager().RemoveContinuousEffect(registered);
				});
			}
		}

		public void continousEffectOn (IBattleUnit attackable)
		{
			try {
				if (effectWrap != null) {
					effectWrap.effectOn (attackable);
				}
			} catch (Exception e) {
				Debug.LogException (e);
			}
		}

		protected override System.Collections.Generic.List<UnityEngine.Transform> attachAffectedEfx (IBattleUnit unit, bool forceAttach = false)
		{
			// forceAttach is always passed as false, whatever the caller asked for. Each non-empty
			// batch is queued so the matching end can destroy it in order.
			List<Transform> result = base.attachAffectedEfx (unit, false);
			if (result != null && result.Count > 0) {
				this.addedQueue.Enqueue (result);
			}
			return result;
		}

		public void continousEffectEnd (IBattleUnit attackable)
		{
			if (effectWrap != null) {
				effectWrap.effectEnd (attackable);
				popAddedParticles ();
			}
		}

		/// <summary>
		/// Removes only the oldest queued batch of particles, one batch per end call.
		/// </summary>
		private void popAddedParticles ()
		{
			if (addedQueue.Count > 0) {
				List<Transform> added = addedQueue.Dequeue ();
				foreach (Transform efx in added) {
					if (efx != null && efx.gameObject) {
						UnityEngine.Object.DestroyImmediate (efx.gameObject);
					}
				}
			}
		}

		public override void effectEnd ()
		{
			base.effectEnd ();
			GameManager.getInstance ().getSkillManager ().RemoveContinuousEffect (this);
		}

		public object Clone ()
		{
			object obj = this.MemberwiseClone ();
			return obj;
		}

		/// <summary>
		/// This is left empty on purpose. Per-unit ending goes through continousEffectEnd.
		/// </summary>
		public override void effectEnd (IBattleUnit attackable,bool triggerNext = true)
		{
			//do nothing
		}
	}



}
