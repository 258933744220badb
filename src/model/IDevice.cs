/*
 * Input device queries for touch, click, press and release states, plus scaling.
 */
using UnityEngine;

namespace model
{
	public interface IDevice
	{
		bool isTouched();
		
		Vector2 getTouchPosition();
		
		bool isUnTouched();
		
		bool isClick();

		bool isDown();
		
		bool isReleased(); 

		int isScaled(); 

		float scaleSize(); 
	}
}
