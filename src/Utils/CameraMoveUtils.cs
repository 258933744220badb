/*
 * Keeps the main camera inside the bounds of the battle plane and limits how fast it pans.
 * recalculateRect measures how much world area the screen covers at the current orthographic size.
 * It stores in the shared statics planeCenter and availableRange how far the view centre may sit
 * from the plane centre on each camera axis. adjustCamera pulls an out-of-range camera back inside
 * those limits. adjustCameraPos applies a requested move and blocks or clamps the part that would
 * leave them, calling recalculateRect itself when availableRange is still null.
 */
using UnityEngine;

using model;

namespace utils
{
	public class CameraMoveUtils
	{
		/// <summary>
		/// Index 0 holds the normal value and index 1 the value used while loaded level 3 is
		/// active, as selected by the three properties below.
		/// </summary>
		private static float[] _MAX_SIZES = new float[]{3.6f, 2.4f};
		private static float[] _MIN_SIZES = new float[]{1.2f, 0.8f};
		private static float[] _MIN_MIDDLES = new float[]{2.6f, 1.8f};
		private static int index = 0;


		private static float cameraScale;
		private static Vector3 planeCenter;
		/// <summary>
		/// World-unit limits on the camera's offset from planeCenter: [0] along camera right, [1]
		/// along camera up; negative when the view is wider than the plane on that axis.
		/// </summary>
		private static float[] availableRange;

		/// <summary>
		/// Computed once when the class loads, so later screen resizes don't change it; at 1920
		/// pixels wide it is 0.384.
		/// </summary>
		public readonly static float MAX_SPEED = Screen.width * 0.0002f;

		public static float MAX_SIZE{
			get { return Application.loadedLevel == 3 ? _MAX_SIZES[1] : _MAX_SIZES[0]; }
		}
		
		public static float MIN_SIZE{
			get { return Application.loadedLevel == 3 ? _MIN_SIZES[1] : _MIN_SIZES[0]; }
		}
		
		public static float MIN_MIDDLE{
			get { return Application.loadedLevel == 3 ? _MIN_MIDDLES[1] : _MIN_MIDDLES[0]; }
		}
		/// <summary>
		/// take away velocity part if speed bigger than max speed
		/// </summary>
		/// <returns>cut off velocity</returns>
		public static Vector3 cutSpeed(Vector3 curSpeed){
			// 0.033333335 is 1/30, so maxStep is deltaTime × 30 capped at 2; at deltaTime 1/30
			// with MAX_SPEED 0.384, a speed of 0.768 gets scaleFactor 0.5 and comes back with
			// magnitude 0.384.
			float maxStep = Mathf.Min(Time.deltaTime / 0.033333335f, 2f);
			if(curSpeed.magnitude > MAX_SPEED * maxStep){
				float scaleFactor = MAX_SPEED * Time.deltaTime / 0.033333335f / curSpeed.magnitude;
				Vector3 scale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
				curSpeed.Scale(scale);
			}
			return curSpeed;
		}

		/// <summary>
		/// is pos in screen
		/// </summary>
		/// <returns><c>true</c>, if in screen was ised, <c>false</c> otherwise.</returns>
		/// <param name="pos">Position.</param>
		public static bool isInScreen(Vector3 pos){
			var pPos = Camera.main.WorldToScreenPoint(pos);
			// The bounds are inclusive and the depth (z) of the screen point is not checked, so
			// only x and y decide the result.
			return (pPos.x >= 0 && pPos.x <= Screen.width && pPos.y >= 0 && pPos.y <= Screen.height);
		}

		public static void recalculateRect(){
			if(cameraScale != Camera.main.orthographicSize){
				cameraScale = Camera.main.orthographicSize;

				// Despite the y in its name this is the world span of the screen's width;
				// mappedDelx below is the span of its height.
				Vector3 mappedDely = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, 0, 0)) - Camera.main.ScreenToWorldPoint (new Vector3 (0, 0, 0));
				Vector3 mappedDelx = Camera.main.ScreenToWorldPoint (new Vector3(0,Screen.height,0)) - Camera.main.ScreenToWorldPoint (new Vector3 (0, 0, 0));

				mappedDelx -= Vector3.Project(mappedDelx,Camera.main.transform.forward);
				mappedDely -= Vector3.Project(mappedDely,Camera.main.transform.forward);

				var deltx = mappedDelx.magnitude;
				var delty = mappedDely.magnitude;

				Transform plane = GameManager.getInstance().battleManager.getPlane();

				planeCenter = plane.transform.position;
				Vector3 planeSize = plane.collider.bounds.size;
				float planeSizex = planeSize.x;
				float planeSizez = planeSize.z;

				availableRange = new float[2];
				// The plane's x extent is paired with the screen width and its z extent with the
				// height: a plane 20 wide with a view 8 wide gives 10 - 4 = 6.
				availableRange[0] = planeSizex/2 - delty / 2;
				availableRange[1] = planeSizez/2 - deltx / 2;
			}
		}

		/// <summary>
		/// adjusts camera position
		/// </summary>
		/// <returns><c>true</c>, if camera was adjusted, <c>false</c> otherwise.</returns>
		public static bool adjustCamera(float preScale = 0) {
			Vector3 fromCamToCenter = planeCenter - Camera.main.transform.position;
			Vector3 forwardProj = Vector3.Project(fromCamToCenter, Camera.main.transform.forward);
			Vector3 project2D = fromCamToCenter - forwardProj;
			float projx = Vector3.Dot(project2D, Camera.main.transform.right);
			float projz = Vector3.Dot(project2D, Camera.main.transform.up);

			projx *= -1f;
			projz *= -1f;

			float orgx = projx, orgz = projz;

			// A negative limit means the view already covers more than the plane, so that axis is
			// left unclamped; with limit 6 and offset 7.5 the camera is moved 1.5 back along
			// -right.
			if(projx >= availableRange[0] && availableRange[0] >= 0)
				projx = availableRange[0];
			else if(projx <= -availableRange[0] && availableRange[0] >= 0)
				projx = -availableRange[0];
			if(projz >= availableRange[1] && availableRange[1] >= 0)
				projz = availableRange[1];
			else if(projz <= -availableRange[1] && availableRange[1] >= 0)
				projz = -availableRange[1];

			if(projx != orgx || projz != orgz){
				Vector3 delt = Camera.main.transform.right * (projx - orgx) + Camera.main.transform.up * (projz - orgz);
				Camera.main.transform.position += delt;

				return true;
			}
			return false;
		}

		public static Vector3 adjustCameraPos(Vector3 orgPos,Vector3 direction, bool moveIfExeed = false){

			if(availableRange == null)
				recalculateRect();

			//project cur-->target
			Vector3 fromCamToCenter = planeCenter - Camera.main.transform.position;
			
			Vector3 forwardProj = Vector3.Project(fromCamToCenter, Camera.main.transform.forward);
			
			Vector3 project2D = fromCamToCenter - forwardProj;
			float projx = Vector3.Dot(project2D, Camera.main.transform.right);
			float projz = Vector3.Dot(project2D, Camera.main.transform.up);
			
			projx *= -1f;
			projz *= -1f;
			
			float orgx = projx, orgz = projz;
			
			float dirx = Vector3.Dot(direction,Camera.main.transform.right);
			float dirz = Vector3.Dot(direction,Camera.main.transform.up);

			projz += dirz;
			projx += dirx;

			// A move is held back only when it passes the limit while heading outward, so moving
			// back toward the centre from outside is allowed; with limit 6, offset 5 and a step of
			// 2, x stays at 5, or stops at 6 when moveIfExeed is true.
			if(projx > availableRange[0] && dirx > 0){
				if(!moveIfExeed)
					projx = orgx;
				else
					projx = availableRange[0];
			}else if(projx < -availableRange[0] && dirx < 0){
				if(!moveIfExeed)
					projx = orgx;
				else
					projx = -availableRange[0];
			}
			
			if(projz > availableRange[1] && dirz > 0){
				if(!moveIfExeed)
					projz = orgz;
				else
					projz = availableRange[1];
			}else if(projz < -availableRange[1] && dirz < 0){
				if(!moveIfExeed)
					projz = orgz;
				else
					projz = -availableRange[1];
			}

			Vector3 delt = Vector3.zero;
			if(projx != orgx || projz != orgz){
				delt = Camera.main.transform.right * (projx - orgx) + Camera.main.transform.up * (projz - orgz);
				Camera.main.transform.position += delt;
			}
			// The camera has already been moved; the returned vector only reports the shift, and
			// is zero when neither axis changed.
			return delt;
		}

	}
}
