/*
 * Declares a delegate that is handed a BaseAnimationState to apply.
 */
namespace COTK.Controllers
{
	using COTK.Views;
	using model;
	using animation;
	using OBRONEX.BattleModel;
	using CYMEZO.Game;
	using UnityEngine;

	public delegate void AnimationStateSetter (BaseAnimationState state);
}
