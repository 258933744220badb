/*
 * Plays an attack animation as a state of the animation machine, fitting its speed into the
 * state's scaled time and switching to an idle animation when the attack clip's end event fires.
 * Entering or restoring plays the attack clip, and pausing or exiting pauses both clips.
 */
using UnityEngine;
using animation.anims;

namespace animation
{
    public class AttackAnimationState : BaseAnimationState
    {
        private IAnim attackAnim;

        private IAnim attackIdleAnim;

        private float actualTime = 0f;

        public AttackAnimationState(AnimationStateMachine owner, Transform animOwner, IAnim attackAnim, IAnim idleAnim, int totalTurn, float timePerturn, bool persistant = false)
            : base(owner, animOwner, totalTurn, timePerturn, persistant)
        {
            this.attackAnim = attackAnim;
            this.attackIdleAnim = idleAnim;
            this.attackAnim.setWrapMode(WrapMode.Once);
            this.attackAnim.setWrapMode(WrapMode.Once);

            // Registers AttackAnimOver as a lasting event at 1, on the same scale as
            // AddAttackHandler's percent.
            this.attackAnim.AddLastingEvent(1, AttackAnimOver);
        }

        private void AttackAnimOver()
        {
            if (attackAnim != null)
            {
                attackAnim.pause();
            }

            if (attackIdleAnim != null)
            {
                attackIdleAnim.play();
            }
        }

        #region overrides

        protected override void doOnPause()
        {
            if (attackAnim != null)
                attackAnim.pause();

            if (attackIdleAnim != null)
                attackIdleAnim.pause();
        }

        protected override void doOnRestore()
        {
            // The available time is the state's total time divided by the turn scale; for example,
            // 2 seconds at scale 2 gives 1 second.
            float actualTotalTime = _timeTotal / turnScale;
            AdjustAnimSpeed(actualTotalTime);

            // If the idle clip is playing it is paused so that the attack clip replaces it.
            if (attackIdleAnim != null && attackIdleAnim.isPlaying()) { // 退出Idle状态
                attackIdleAnim.pause();
            }

            if(attackAnim != null)
                attackAnim.play();
        }

        protected override void doOnEnter()
        {
            doOnRestore();
        }

        protected override void doOnExit()
        {
            doOnPause();
        }
        #endregion

        private void AdjustAnimSpeed(float actualTotalTime)
        {
            float time = Mathf.Min(_timeTotal, actualTotalTime);
            actualTime = actualTotalTime;
            // The clip is only ever sped up: if its length at the current speed exceeds the
            // allowed time, speed becomes length over time, so a 1.5 second clip fitted into 1
            // second plays at 1.5.
            if(time < attackAnim.getTotalTime() / attackAnim.getSpeed())
            {
                attackAnim.setSpeed(attackAnim.getTotalTime() / time ); //调整动画速度
            }
        }

        public override void setTurnScale(float turnScale)
        {
            base.setTurnScale(turnScale);
            float actualTotalTime = _timeTotal / turnScale;
            AdjustAnimSpeed(actualTotalTime);
        }

        public void AddAttackHandler(float percent, System.Action handleAttack)
        {
            var cur = percent;
            if (attackAnim != null)
            {
                attackAnim.AddLastingEvent(cur, ()=> { if (handleAttack != null)
                                                            handleAttack(); });
            }
        }

    }

}
