/*
 * Freezes a hero's animation when it enters the cheer state and resumes it after a random delay.
 * enterState records the time and picks a delay between 0 and 1 second. The first act call pauses
 * the renderer. Once the delay has passed, every later act call restores the renderer.
 */
using System;

using UnityEngine;

using model;

namespace COTK.Controllers
{
	public class CheerState : IBattleState
	{
		private float startTime;
		private float timePeriod;
		private HeroController controller;
        private bool  paused = false;

        public CheerState(HeroController controller) : base(controller) 
        { 
            this.controller = controller;
        }
        public override void enterState()
        {
            startTime = Time.time;
            timePeriod = UnityEngine.Random.Range(0.0f, 1.0f);
        }

        public override void act()
        {
            if(!paused)
            {
                paused = true;
                controller.getBattleUnit().getBattleUnitRenderer().pause();
            }
            if(Time.time - startTime > timePeriod && paused)
            {
                controller.getBattleUnit().getBattleUnitRenderer().restore();
            }
        }

        public override void exit()
        {
            
        }
    }
}
