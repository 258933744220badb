/*
 * Animation state that plays one clip at its natural speed of 1 and ignores turnScale, so the
 * clip's real length does not depend on how fast the state's turns advance. Unlike
 * SingleAnimationState, it leaves the clip's wrap mode unchanged.
 */
using UnityEngine;
using animation.anims;

namespace animation
{
	//定时动画状态
	
	public class SingleFixedPlaytimeState :BaseAnimationState{
		protected IAnim animation;
		

		public SingleFixedPlaytimeState(AnimationStateMachine owner, Transform animOwner,IAnim anim, int totalTurn, float timePerturn, bool persistant = false) : base(owner, animOwner, totalTurn, timePerturn, persistant) {
			// A mismatched owner is only logged. The clip is stored for every hook to use.
			if (anim != null&&anim.getOwner()!=animOwner) {
				Debug.LogError("anim owner not same");
			}
			this.animation = anim;
		}

		protected override void doOnPause() {
			if(this.animation!=null) {
				this.animation.pause();
			}
		}

		protected override void doOnRestore() {
			//恢复时重置动画播放速率
			if(this.animation!=null) {
				this.animation.setSpeed(1);
				this.animation.restore();
			}
		}

		protected override void doOnEnter() {
			if(this.animation!=null) {
				// The rate is reset to 1 before every start, so any earlier setSpeed on this clip
				// has no effect here.
				this.animation.stop();
				//初始化状态机时重置动画播放速率
				this.animation.setSpeed(1);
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
