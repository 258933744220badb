/*
 * Animation state that plays one randomly chosen looping clip from its list each time it is
 * entered, stopping the previous pick first. Playback speed is set so that a clip's full length
 * spans the state's total time, scaled by turnScale.
 */
using System.Collections.Generic;
using UnityEngine;
using animation.anims;

namespace animation
{
public class MultiRandomAnimationState:BaseAnimationState {

	protected List<IAnim> anims;
	protected IAnim currentAnim;
	
	public MultiRandomAnimationState(AnimationStateMachine owner, Transform animOwner, int totalTurn, float timePerturn, bool persistant = false) : base(owner, animOwner, totalTurn, timePerturn, persistant) {
		this.anims = new List<IAnim>();
	}

	public bool addAnim(IAnim animation) {
		// Rejects clips that do not belong to this state's animated Transform.
		if (animation.getOwner() != animOwner) {
			return false;
		}
		this.anims.Add(animation);
		//随机动画状态只能循环
		animation.setWrapMode(WrapMode.Loop);
		return true;
	}

	public override void setTurnScale(float turnScale) {
		base.setTurnScale(turnScale);
		if (currentAnim != null && currentStatus == StateStatus.RUNNING) {
			// Speed is only pushed to a running clip; otherwise it is applied on enter or restore.
			// For example, a 2-second clip in a state whose total time is 1, with turnScale 1,
			// plays at speed 2.
			currentAnim.setSpeed(currentAnim.getTotalTime() * turnScale / _timeTotal);
		}
	}

	protected override void doOnPause() {
		if (currentAnim != null) {
			currentAnim.pause();
		}
	}

	protected override void doOnRestore() {
		//恢复时重置动画播放速率
		if (currentAnim != null) {
			currentAnim.setSpeed(currentAnim.getTotalTime()*turnScale/_timeTotal);
			currentAnim.restore();
		}
	}

	protected override void doOnEnter() {
		if (this.anims.Count>0) {
			int idx = Random.Range(0, this.anims.Count);
			if (currentAnim != null) {
				currentAnim.stop();
			}
			currentAnim = this.anims[idx];
			//初始化状态机时重置动画播放速率
			currentAnim.setSpeed(currentAnim.getTotalTime()*turnScale/_timeTotal);
			currentAnim.play();
		} else {
			Debug.LogWarning("no anim");
		}
	}

	protected override void doOnExit() {
		if (currentAnim!=null) {
			currentAnim.stop();
		}
	}
}
}
