/*
 * Implements IDevice with the mouse: the left button for touch, click and release, and the scroll
 * wheel for zoom.
 */
using UnityEngine;
using model;

namespace utils
{
	public class CWinDevice : IDevice
	{
		Vector3 hit_position = Vector3.zero;
		Vector3 current_position = Vector3.zero;
		public CWinDevice()
		{
		}


		/// <summary>
		/// A click fires on press, not on release, the same as isDown.
		/// </summary>
		public bool isClick()
		{
			return Input.GetMouseButtonDown(0);
		}

		public bool isDown()
		{
			return Input.GetMouseButtonDown(0);
		}

		public bool isTouched()
		{
			return Input.GetMouseButton(0);
		}

		public Vector2 getTouchPosition()
		{
			var input = Input.mousePosition;

			return new Vector2(input.x, input.y);
		}

		public bool isUnTouched()
		{
			return !Input.GetMouseButton(0);
		}


		public bool isReleased()
		{
			return Input.GetMouseButtonUp(0);
		}

		#region IDevice implementation

		/// <summary>
		/// Scrolling up gives 1 and down gives -1; scaleSize returns the raw axis value.
		/// </summary>
		public int isScaled ()
		{
			float v = Input.GetAxis("Mouse ScrollWheel");
			if(v > 0)
				return 1;
			else if(v < 0)
				return -1;
			return 0;
		}

		public float scaleSize ()
		{
			float v = Input.GetAxis("Mouse ScrollWheel");
			return v;
		}

		#endregion
	}
}
