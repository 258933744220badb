/*
 * Moves a GameObject's local position through a list of points one leg at a time, shifting it by a
 * fixed offset on each onEffect call and pausing between legs. A nonzero startTime marks the
 * moving phase and a nonzero endTime marks the waiting phase. At the last point it either loops
 * back to the first point or removes itself from the effect manager.
 */
using UnityEngine;
using System.Collections.Generic;

public delegate void OnMoveOver();
namespace efx
{
	public class ObjMoveEffect :IGameEfx {
		
		
		protected GameObject target;
		protected float lastTime;
		protected List<Vector3> point;
		protected Vector3 speedVector;
		protected float speed;
		/// <summary>
		/// Pause lengths indexed by point index; stop[step + 1] is read on the last leg, so it
		/// needs at least as many entries as point.
		/// </summary>
		protected float [] stop;
		protected float startTime;
		protected float endTime;
		protected float moveTimes;
		protected  bool isSelfDestory;
		protected int stepAll;
		protected int step;
		protected int loopTimes;
		protected bool aniOver;
		protected OnMoveOver moveOver;

		public ObjMoveEffect(GameObject target, List<Vector3> point, float speed,float[] stop,bool isSelfDestory, int loopTimes,OnMoveOver moveOver=null)
		{
			this.target = target;
			this.step = 0;
			this.stepAll = point.Count;
			this.point = point;
			// Stored speed is double the argument, and every leg, the first included, is timed
			// with it.
			this.speed = speed*6/3;
			
			// moveTimes counts onEffect calls, not seconds: an 8-unit leg with speed argument 2
			// gives stored speed 4, moveTimes 2, and a 4-unit speedVector per call.
			this.moveTimes = (point[step + 1] - point[step]).magnitude / this.speed;
			
			this.speedVector = (point[step + 1] - point[step]) / moveTimes;
			
			this.stop = stop;
			this.isSelfDestory = isSelfDestory;
			this.lastTime = Time.time;
			this.startTime = Time.time;
			this.loopTimes = loopTimes;
			aniOver = false;
			this.moveOver = moveOver;
		}
		
		public GameObject getTarget()
		{
			return target;
		}
		
		public bool isOver()
		{
			return aniOver;
		}
		
		public override void onEffect()
		{
			if(target == null)
			{
				aniOver = true;
				model.GameManager.getInstance().getEfxManager().removeEfx(this);
				return;
			}
			
			
			
			lastTime = Time.time;
			if(Time.time - startTime >stop[step] && startTime > 0)
            {
            	// With moveTimes 2, the target moves on two calls; on the third, at 0, it snaps
            	// exactly to the end point. A zero-length leg starts at 0, so its NaN speedVector
            	// is never applied.
            	if(moveTimes <= 0)
            	{
					target.transform.localPosition = point[step+ 1];
					startTime = 0;
					endTime = Time.time;
            	}
            	else
            	{
					target.transform.localPosition +=  speedVector;
            	}
           		moveTimes -- ;
			}
			else if(Time.time - endTime > stop[step + 1] && endTime > 0)
			{
				endTime  = 0;
				step ++;
				if(step >= stepAll - 1 && loopTimes == 0)
				{
					aniOver = true;
					model.GameManager.getInstance().getEfxManager().removeEfx(this);
					return;
                    
				}
                else if(step >= stepAll - 1 && loopTimes != 0)
				{
					
                    step = 0;
					target.transform.localPosition = point[step];
					startTime = Time.time;
					moveTimes = (point[step +1] - point[step]).magnitude / speed;
					speedVector = (point[step +1] - point[step]) / moveTimes;
					// A negative loopTimes is never decremented, so the path repeats without end.
					if(loopTimes > 0)
					{
					    loopTimes--;	
					}
					
				}
				else
				{
					startTime = Time.time;
					moveTimes = (point[step +1] - point[step]).magnitude / speed;
					speedVector = (point[step +1] - point[step]) / moveTimes;
				}
				
			}

			
		}
		
		public override void onDestoryed()
		{
		    if(moveOver != null)
            {
                moveOver();
            }
			if(isSelfDestory)
			{
				Object.Destroy(target);
			}
		}
	}
}
