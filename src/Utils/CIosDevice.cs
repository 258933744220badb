/*
 * Implements IDevice with touch input, treating finger 0 as the pointer and two fingers as a
 * pinch. oldPosition1 and oldPosition2 hold the previous positions of fingers 0 and 1. isDown
 * records them as touches begin, isScaled and scaleSize compare them with the current positions,
 * and isClick and isScaled reset them to zero. A zero value means no pinch baseline yet.
 */
using UnityEngine;
using model;

namespace utils
{
	public class CIosDevice : IDevice
	{
		float distance;
        Vector2 oldPosition1;
        Vector2 oldPosition2;
		public CIosDevice()
		{
			oldPosition1 = new Vector2(0,0);
			oldPosition2 = new Vector2(0,0);
		}
		
		/// <summary>
		/// Reports a click when finger 0 ends. Finger 1 ending also clears the pinch baseline but
		/// doesn't count as a click.
		/// </summary>
		public bool isClick()
		{
			var fingerCount = Input.touchCount;
			if (fingerCount > 1)
			{
				if(Input.GetTouch(1).phase == TouchPhase.Ended)
				{
					oldPosition2 = oldPosition1 = Vector2.zero;
				}
			}
			if (fingerCount > 0)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Ended)
				{
					oldPosition2 = oldPosition1 = Vector2.zero;
					return true;
				}
			}
			return false;
		}
		
		public bool isDown()
		{
			var fingerCount = Input.touchCount;
			if (fingerCount > 1)
			{
				// A second finger landing while the first is stationary captures both positions as
				// the pinch baseline.
				if(Input.GetTouch(1).phase == TouchPhase.Began)
				{
					oldPosition2 = Input.GetTouch(1).position;
					if (fingerCount > 0)
					{
						if(Input.GetTouch(0).phase == TouchPhase.Stationary)
						{
							oldPosition1 = Input.GetTouch(0).position;
						}
					}
				}
			}
			if (fingerCount > 0)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Began)
				{
					oldPosition1 = Input.GetTouch(0).position;
					return true;
				}
			}
			return false;
		}
		
		public bool isTouched()
		{
			var fingerCount = Input.touchCount;
			// True only with exactly one finger that is neither ended nor canceled, so a pinch
			// doesn't count as touching.
			if (fingerCount == 1)
			{
				if (Input.GetTouch(0).phase != TouchPhase.Ended)
				{
					if(Input.GetTouch(0).phase != TouchPhase.Canceled)
					{
						return true;
					}
				}
			}
			return false;
		}
		public Vector2 getTouchPosition()
		{
			var fingerCount = Input.touchCount;
			if (fingerCount > 0)
			{
				return Input.GetTouch(0).position;
			}
			// (-1,-1) signals that no finger is down.
			return new Vector2(-1,-1);
		}
		
		public bool isReleased()
		{
			var fingerCount = Input.touchCount;
			if (fingerCount > 0)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Ended)
				{
					return true;
				}
			}
			return false;
		}
		
		public bool isUnTouched()
		{
			var fingerCount = Input.touchCount;
			if(fingerCount == 0)
			{
				return true;
			}
			return false;
		}

		public int isScaled()//返回0表示未做该动作，1表示放大，-1表示缩小
        {
			var fingerCount = Input.touchCount;
			if (fingerCount > 1)
			{
				if(Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
				{
					// The first move after a reset only records a baseline and reports no scaling.
					if(oldPosition1.Equals(Vector2.zero) || oldPosition2.Equals(Vector2.zero))
					{
						oldPosition1 = Input.GetTouch(0).position;
						oldPosition2 = Input.GetTouch(1).position;
						return 0;
					}
					else
					{
						var newPosition1 = Input.GetTouch(0).position;
						var newPosition2 = Input.GetTouch(1).position;
						int flag=0;
						// isScaled doesn't update the baseline, so later moves compare with the
						// first recorded positions unless scaleSize has replaced them in the
						// meantime.
						if(isEnlarge(oldPosition1,oldPosition2,newPosition1,newPosition2))
						{
							// distance shrinks by 0.5 on spreading while above 3 and grows by 0.5
							// on pinching while below 18.5. Starting from 0, it climbs in steps up
							// to 18.5.
							if(distance > 3)
							{
								distance -= 0.5f;
							}
							
							flag=1;
						}
						else
						{
							if(distance<18.5)
								distance+=0.5f;
							flag=-1;
						}
						return flag;
					}
				}
				return 0;
		    }
			// Fewer than two fingers resets the baseline, so the next pinch starts fresh.
			oldPosition1 = Vector3.zero;
			oldPosition2 = Vector3.zero;
			return 0;           
        }
		
		public float scaleSize()
		{
			var fingerCount = Input.touchCount;
			if (fingerCount > 1)
			{
        		if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
        		{
					var tempPosition1 = Input.GetTouch(0).position;
		    		var tempPosition2 = Input.GetTouch(1).position;
					// Returns the change in finger spread since the stored positions, times 0.01,
					// then stores the new positions. For example, a spread growing from 200 to 250
					// pixels gives 0.5.
					var changeSize = (tempPosition1 - tempPosition2).magnitude - (oldPosition1 - oldPosition2).magnitude;
	    			oldPosition1 = tempPosition1;
	    			oldPosition2 = tempPosition2;
					return changeSize * 0.01f;
        		}
				return 0;
		    }
			return 0;           
		}
		
		private bool isEnlarge(Vector2 oP1,Vector2 oP2,Vector2 nP1,Vector2 nP2)
        {
            
            //函数传入上一次触摸两点的位置与本次触摸两点的位置计算出用户的手势
            float leng1 = Mathf.Sqrt((oP1.x-oP2.x)*(oP1.x-oP2.x) + (oP1.y-oP2.y)*(oP1.y-oP2.y));
            float leng2 = Mathf.Sqrt((nP1.x-nP2.x)*(nP1.x-nP2.x) + (nP1.y-nP2.y)*(nP1.y-nP2.y));
            if(leng1<leng2)
            {
                //放大手势
                return true;
            }
            else
            {
                //缩小手势
                return false;
            }
        }
	}
}
