/*
 * Runs one animation state at a time for a Transform and keeps a queue of waiting states.
 * changeState replaces the current state outright, while insertNextState either interrupts the
 * current one, pausing it and putting it first in the queue, or queues the new one at the front.
 * When a state reports it is over through onCurrentStateOver, the machine exits it and takes the
 * queue head, restoring it if paused or entering it afresh. Enter and over listeners run in
 * registration order, and act forwards ticks while running.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using animation.anims;

namespace animation
{

    public class AnimationStateMachine
    {
        /// <summary>
        /// Waiting states, front first; the head runs next when the current state ends.
        /// </summary>
        protected LinkedList<BaseAnimationState> states;
        protected BaseAnimationState currentState = null;
        protected bool _running = false;
        protected LinkedList<OnStateOver> overState;
        protected LinkedList<OnStateEnter> enterState;
        protected Transform animOwner;
        protected StateStatus status;

        public AnimationStateMachine(Transform animOwner)
        {
            states = new LinkedList<BaseAnimationState>();
            _running = true;
            this.animOwner = animOwner;
            overState = new LinkedList<OnStateOver>();
            enterState = new LinkedList<OnStateEnter>();
        }

        public void addOnStateOver(OnStateOver stateOver)
        {
            overState.AddLast(stateOver);
        }

        public void addOnStateEnter(OnStateEnter stateEnter)
        {
            enterState.AddLast(stateEnter);
        }

        protected void onStateEnter( BaseAnimationState state)
        {
            foreach(OnStateEnter e in enterState)
            {
                e(state);
            }
        }

        protected void onStateExit(BaseAnimationState state)
        {
            foreach(OnStateOver e in overState)
            {
                e(state);
            }
           
        }

        public BaseAnimationState getCurrentState()
        {
            return currentState;
        }
        /// <summary>
        /// 进入下一个状态
        /// </summary>
        /// <param name="animState"></param>
        protected void enterNextState(BaseAnimationState animState)
        {
            // currentState is set before the listeners and onEnter run, so they already see the
            // new state.
            currentState = animState;
            if (animState != null)
            {
                onStateEnter(animState);
                animState.onEnter();
            }
        }
        /// <summary>
        /// 退出当前状态
        /// </summary>
        protected void exitCurrentState()
        {
            if (currentState != null)
            {
                BaseAnimationState ostate = currentState;
                ostate.onExit();
                // The state is cleared before the over listeners run, so during those callbacks
                // getCurrentState returns null.
                currentState = null;
                onStateExit(ostate);
            }

        }

        public void onCurrentStateOver(BaseAnimationState state)
        {
            // Notices from a state that is no longer current are ignored.
            if (currentState == state)
            {
                if (currentState != null)
                {
                    // 先退出
                    exitCurrentState();
                }

                if (states.Count > 0)
                {
                    BaseAnimationState animState = states.First.Value;
                    states.RemoveFirst();
                    currentState = animState;
                    if (currentState != null)
                    {
                        // A state that was interrupted comes back paused, so it is resumed where
                        // it stopped instead of entering again.
                        if (currentState.getStatus() == StateStatus.PAUSED)
                        {
                            currentState.restore();
                        }
                        else
                        {
                            enterNextState(currentState);
                        }
                            
                    }
                }
            }
        }


        public void pause()
        {
            if (_running)
            {
                _running = false;
                if (currentState != null)
                    currentState.pause();
            }
        }

        public void restore()
        {
            if (!_running)
            {
                _running = true;
                if (currentState != null)
                    currentState.restore();
            }
        }
        
        public bool changeState(BaseAnimationState nextState)
        {
            if (nextState != null && nextState != currentState)
            {
                // The current state is exited only when its animation owner is this machine's
                // Transform; otherwise it is replaced without onExit or the over listeners.
                if (currentState != null && currentState.getAnimationOwner() == animOwner) // animeOwner override behavior	
                    exitCurrentState();
                currentState = nextState;
                enterNextState(currentState);
            }else if (currentState!= null)
            {
                currentState.onEnter();
            }
            return true;
        }

        public bool insertNextState(BaseAnimationState nextState)
        {
            if (nextState != null && nextState != currentState)
            {
                if (currentState != null && currentState.getAnimationOwner() == animOwner) {
                    // The new state preempts only if the current one is interruptable, running and
                    // of no higher priority; for example, priority 2 can interrupt a running
                    // priority 2 but not a 3.
                    if (currentState.interruptable &&
                         nextState.priority >= currentState.priority &&
                         currentState.getStatus() == StateStatus.RUNNING)
                    {
                        currentState.pause();
                        // A persistent state is taken out of the queue and put back at the front,
                        // and the Contains check keeps any state from being queued twice.
                        if (currentState.isPersistant)
                        {
                            states.Remove(currentState);
                        }

                        if(!states.Contains(currentState))
                            states.AddFirst(currentState);  // 将当前状态插展到第一个

                        currentState = nextState;
                        enterNextState(nextState);
                    }
                    else
                    {
                        
                        // When not preempting, the new state waits at the front of the queue,
                        // ahead of everything already queued.
                        if (nextState.isPersistant)
                        {
                            states.Remove(nextState);
                        }

                        states.AddFirst(nextState);
                    }
                    return true;
                }
                else if (currentState == null)
                {
                    
                    enterNextState(nextState);
                    return true;
                }
            }     
            
            // Returns false for null, for the current state, and when the current state belongs to
            // another owner.
            return false;
        }

        public void act()
        {
            if (currentState != null && _running && animOwner != null )
            {
                currentState.act();
            }
        }
    }


}
