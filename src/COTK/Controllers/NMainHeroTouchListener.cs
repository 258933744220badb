/*
 * Lets a tap on the hero collider play the hero's SHOW animation once and then return the hero to
 * idle. Init must run first: it builds an AnimationStateMachine on the hero's render object and
 * starts it in the IDLE state, which FixedUpdate then advances every physics step. onDown reacts
 * only while the machine is in that idle state, so taps during the show are ignored.
 */
using System;
using model;
using animation;
using utils;
using UnityEngine;
using COTK.Models;

namespace COTK.Controllers
{
    public class NMainHeroTouchListener:MonoBehaviour,IMouseListener
    {
        protected HeroUnitModel model;
        protected Transform heroCollider;
        private Boolean isDone = false;
        protected GameObject heroModel3D;
        protected AnimationStateMachine stateMachine;
        protected BaseAnimationStateAdapter animationStateAdapter;
        protected BaseAnimationState baseState;
        public NMainHeroTouchListener()
            :base()
        {
            
        }

        public void Init(HeroUnitModel model, Transform heroCollider)
        {
            this.model = model;
            this.heroCollider = heroCollider;
            this.heroModel3D = model.getRenderLayer().gameObject;

            stateMachine = new AnimationStateMachine(this.heroModel3D.transform);
            animationStateAdapter = new BaseAnimationStateAdapter(stateMachine, model, null, 0.033333335f);

            animationStateAdapter.Init(null, true, true);
            baseState = animationStateAdapter.getState(BattleUnitState.IDLE);
            stateMachine.changeState(baseState);
        }

        void FixedUpdate()
        {
            if (stateMachine != null)
            {
                stateMachine.act();
            }
        }

        public void onDown(Vector2 clickPoint, Vector3 hitPoint)
        {
            // The heroModel3D check also covers onDown before Init, when stateMachine is still
            // null, because the second test is then never evaluated.
            if (this.heroModel3D != null && stateMachine.getCurrentState() == baseState)//停在空闲状态
            {
               
                BaseAnimationState state = animationStateAdapter.getState(BattleUnitState.SHOW);
                 if (state != null)
                {
                    // On the state's last turn (total turns minus one) GoBackToBase switches back
                    // to idle; a 10-turn show returns on turn 9.
                    state.addTurnLogic(state.getTotalTurn() - 1, new ITurnHandler(GoBackToBase));
                    stateMachine.changeState(state);

                }
                 else
                {
                    // A missing SHOW state is only logged, and the hero stays idle.
                    Debug.LogError("null");
                   }

            }
            else
            {

            }
        }


        void GoBackToBase()//回到原点
        {
            stateMachine.changeState(baseState);
        }
        public void onRelease(Vector2 clickPoint, Vector3 hitPoint)
        {
            
        }

        /// <summary>
        /// isActive and updateMouse both return false, so this listener never reports itself active
        /// and never handles moves.
        /// </summary>
        public  bool isActive(RaycastHit[] hits)
        {
            return false;
        }

        public  bool updateMouse(Vector2 mousePoint, Vector3 hitPoint)
        {
            return false;
        }

        public bool isTarget(Transform t)
        {
           
            // Only the collider passed to Init matches; before Init nothing does.
            if (this.heroCollider != null && t == this.heroCollider)

            return true;

            return false;
        }
        

        public void onGameEvent(GameEvent evt)
        {
        }
    }
}
