/*
 * Animation state that drives one clip, holding its last frame when the state is not persistent
 * and looping it when it is persistent. The speed is clip length times turnScale divided by the
 * state's total time. It is set on enter and restore, and whenever turnScale changes while the
 * state is running.
 */
using UnityEngine;
using animation.anims;

namespace animation
{
public class SingleAnimationState:BaseAnimationState {
	protected IAnim animation;

	public SingleAnimationState(AnimationStateMachine owner, Transform animOwner, IAnim anim, int totalTurn, float timePerturn, bool persistant = false) : base(owner, animOwner, totalTurn, timePerturn, persistant) {
		// A null clip is allowed; every hook then does nothing.
		if(anim!=null){
			this.animation = anim;
			
			if (!persistant) {
				this.animation.setWrapMode(WrapMode.ClampForever);
			} else {
				this.animation.setWrapMode(WrapMode.Loop);
			}
		}
	}

	public override void setTurnScale(float turnScale) {
		base.setTurnScale(turnScale);
		if (this.animation != null && currentStatus == StateStatus.RUNNING) {
			this.animation.setSpeed(this.animation.getTotalTime() * turnScale / _timeTotal);
		}
	}

	protected override void doOnPause() {
		if(this.animation!=null) {
			this.animation.pause();
		}
	}

	protected override void doOnRestore() {
		//恢复时重置动画播放速率
		if(this.animation!=null) {
			this.animation.setSpeed(this.animation.getTotalTime()*turnScale/_timeTotal);
			this.animation.restore();
		}
	}
	
	protected override void doOnEnter() {
		if(this.animation!=null) {
			this.animation.stop();
			//初始化状态机时重置动画播放速率
			this.animation.setSpeed(this.animation.getTotalTime()*turnScale/_timeTotal);
			this.animation.play();
		}
	}

	protected override void doOnExit() {
		if(this.animation!=null) {
			this.animation.stop();
		}
	}
}
}
