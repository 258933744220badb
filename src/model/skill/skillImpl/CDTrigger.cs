/*
 * Times a trigger in battle turns. The constructor divides each time argument by 0.033333335 and
 * truncates the result, and IsTrigger starts the clock on its first call. The trigger fires once
 * the turns since the start reach the current threshold. The first threshold is firstTriggerCD,
 * and ResetTrigger switches it to the full cooldown.
 */
using System;
using COTK.Models;
using UnityEngine;

namespace model.skill.skillImpl
{
	public class CDTrigger : ITrigger
	{
		public const float FURY_SHINK = 6f;
		protected int _totalCD;
		protected int _firstTriggerCD;
		protected int _randomRange;
		protected int _triggerTime;
		protected int _tempTotalCD;
		protected bool start;
		protected bool enable;

		public CDTrigger (int cd,int firstTriggerCD,int randomRange)
		{
			this. _totalCD = (int)(cd/0.033333335f);
			this._firstTriggerCD = (int)(firstTriggerCD/0.033333335f);
			this._randomRange = (int)(randomRange/0.033333335f);
			this._tempTotalCD = _firstTriggerCD;
			this.enable = true;
		}

		public int totalCD {
			get {
				return  _totalCD;
			}
		}

		public virtual int cd{
			get {
				if (!start) {
					return 0;
				}
				int val = GameManager.getInstance().battleManager.getTurn() - _triggerTime;
				val = val < 0 ? 0 : val;
				val = val > _tempTotalCD ? _totalCD : val ;
				return val;
			}
		}

		/// <summary>
		/// 延迟需要进行CD的时间
		/// </summary>
		public void DelayCD(int cdToDelay)
		{
			this._triggerTime += cdToDelay;
		}

		public virtual bool IsTrigger (HeroUnitModel heroModel, GameEvent evt)
		{				
			if (!start) {
				start = true;
				// Integer Random.Range excludes its max, so the delay is 0 to range - 1 for a
				// positive range, range to -1 for a negative range, and 0 for a range of 0.
				// Example: a first call at turn 100 with delay 5 and firstTriggerCD 30 sets the
				// start to 105, so the trigger returns true from turn 135 on, while enabled, until
				// ResetTrigger.
				int delay = _randomRange > 0 ? UnityEngine.Random.Range (0, _randomRange)
					: UnityEngine.Random.Range (_randomRange, 0);
				this._triggerTime = GameManager.getInstance().battleManager.getTurn() + delay;
				this._tempTotalCD = this._firstTriggerCD;
			}
			if (GameManager.getInstance().battleManager.getTurn() - _triggerTime >= _tempTotalCD)
				return true && this.enable;
			else
				return false;
		}

		public virtual void SetEnable(bool enable)
		{
			this.enable = enable;
		}

		public void ProcessTriggeredEffect (IEffect triggered)
		{
			//nothing
		}

		public virtual void ResetTrigger ()
		{
			int delay = _randomRange > 0 ? UnityEngine.Random.Range (0, _randomRange)
				: UnityEngine.Random.Range (_randomRange, 0);
			// Here the delay is subtracted, so the next firing comes delay turns sooner than a
			// full cooldown counted from the reset turn.
			this._triggerTime = GameManager.getInstance().battleManager.getTurn() - delay;
			this._tempTotalCD = _totalCD;
		}
	}
}
