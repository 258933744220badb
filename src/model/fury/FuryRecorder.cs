/*
 * Tracks a battle's fury value, clamped to 0..MaxFury. It adds one point every fixedTurn
 * FixedUpdate calls and invokes the callback on each successful addFury. The lock blocks addFury
 * and SetFury, but clearFury ignores it.
 */
using COTK.Models;
using UnityEngine;

namespace model.fury
{
	public class FuryRecorder
	{
		private int _currentFury;
		private int _totalFury;
		private OnFuryChanged onFuryChanged;
		private int turn;
		private int fixedTurn;

		private bool locked;

		private readonly int MAX_FURY;

		public FuryRecorder (OnFuryChanged onChagned, BattleData data)
		{
			MAX_FURY = data.MaxFury;
			_currentFury = data.InitFury;
			_totalFury = MAX_FURY;
			onFuryChanged = onChagned;
			turn = 0;
			// This is the number of FixedUpdate calls per point: a FuryIncreSpeed of 0.5 gives 0.5
			// / 0.033333335 ≈ 15 calls.
			fixedTurn = Mathf.RoundToInt (data.FuryIncreSpeed / 0.033333335f);
		}

		public int getMaxFury ()
		{
			return _totalFury;
		}

		public void SetFuryLocked (bool locked)
		{
			this.locked = locked;
		}

		public void FixedUpdate ()
		{
			turn++;
			// If fixedTurn rounds to 0 or below, this is true on every call, so fury rises on each
			// step.
			if (turn >= fixedTurn) {
				turn = 0;
				addFury (1);
			}
		}
		public void addFury (int delta)
		{
			if (locked) {
				return;
			}
			_currentFury += delta;
			// Clamps to [0, MAX_FURY]: at 95 of 100, a delta of 10 ends at 100. The callback still
			// fires when clamping leaves the value unchanged.
			_currentFury = _currentFury > MAX_FURY?MAX_FURY:_currentFury;
			_currentFury = _currentFury < 0?0:_currentFury;
			if (onFuryChanged != null) {
				onFuryChanged ();
			}
		}

		public void SetFury(int fury) {
			if (locked) {
				return;
			}
			// Stores the value without clamping and without invoking the callback.
			this._currentFury = fury;
		}

		public void clearFury ()
		{
			this._currentFury = 0;
		}

		public int getCurrentFury ()
		{
			return _currentFury;
		}
	}
}
