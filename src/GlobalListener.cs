/*
 * Turns each frame's device input into mouse callbacks for registered listeners. When input is
 * present, it checks whether the touch lands on a UIWidget through uiCamera and refreshes
 * GameManager's idle time. It then raycasts from cam, sorts the hits from highest to lowest, and
 * sends onDown, onRelease and updateMouse to listeners. dispatch forwards game events to the same
 * listener list outside that input path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using model;
using utils;
using COTK.Controllers;

public class GlobalListener : MonoBehaviour
{
	/// <summary>
	/// Each listener is registered once. Callbacks run over a snapshot copy, so listeners can add
	/// or remove themselves during a callback.
	/// </summary>
	private List<IMouseListener> mouseListeners = new List<IMouseListener>();
	public Camera cam;
	
	private float lastMarkActive;
	private float lastActive;
	public Camera uiCamera;
	/// <summary>
	/// Input is ignored until Start sets this to true, and setEnable can switch it off again.
	/// </summary>
	bool running = false;
	void Start()
	{
		if (cam == null)
		{
			cam = Camera.main;
		}
		lastActive = Time.time;
		running = true;
	}
	
	public void AddMouseListener(IMouseListener listener)
	{
		if (!mouseListeners.Contains(listener))
		{
			mouseListeners.Add(listener);
		}
	}
	
	public void RemoveMouseListener(IMouseListener listener)
	{
		if (mouseListeners.Contains(listener))
		{
			mouseListeners.Remove(listener);
		}
	}
	
	private bool isHitGUI(Transform hit)
	{
		// Walks from the hit up the parent chain and returns true if the hit or any ancestor has a
		// Camera component.
		Transform last = hit;
		while(last != null)
		{
			if(last.GetComponent<Camera>() != null)
			{
				return true;
			}
			last = last.parent;
		}
		return false;
	}

	public void setEnable (bool enable)
	{
		this.running = enable;
	}
	
	public void dispatch (GameEvent evt)
	{
		// Iterating a snapshot matters because changing a List during its own foreach throws
		// InvalidOperationException.
		List<IMouseListener> copy = new List<IMouseListener> (mouseListeners);
		IMouseListener[] array = copy.ToArray ();
		foreach (IMouseListener l in array) {
			l.onGameEvent (evt);
		}
	}

	// Update is called once per frame
	void Update()
	{
		
		if (running) {
			IDevice device = GameManager.getInstance ().getDevice ();
			List<IMouseListener> copy = new List<IMouseListener> (mouseListeners);
			IMouseListener[] array = copy.ToArray ();
			
			Vector2 pos = device.getTouchPosition ();
			if (cam == null) {
				return;
			}
			// Frames with no press, release, scale or touch end here before any raycast is made.
			if (!device.isDown () && !device.isReleased () && device.isScaled () == 0 && !device.isTouched ()) {
				return;
			}
			
			
			// A culling mask of 0 means the camera renders no layers, so input is ignored.
			if (cam.cullingMask == 0) {
                return;
            }
			Ray ray = cam.ScreenPointToRay (new Vector3 (pos.x, pos.y, 0));
			
			bool touchGUI = false;
			// touchGUI is true only when the first thing the UI camera's ray hits carries a
			// UIWidget component.
			if (uiCamera != null) {
				Ray uiRay = uiCamera.ScreenPointToRay (new Vector3 (pos.x, pos.y, 0));
				RaycastHit hitGUI;
				if (Physics.Raycast (uiRay, out hitGUI)) {
					MonoBehaviour mb = hitGUI.transform.GetComponent<UIWidget>();
					touchGUI = mb!=null&&mb is UIWidget;
				}
				
			}
			
			bool hasMark = false;
			if (device.isDown () || device.isReleased () || device.isScaled () != 0 || device.isTouched ()) {
				// Stamps the time of the latest input into GameManager as the last moment of
				// activity.
				GameManager.getInstance ().setNoActionTime (Time.time);
				lastActive = Time.time;
			} else if (touchGUI) {
				GameManager.getInstance ().setNoActionTime (Time.time);
			}
			
			// && binds tighter than ||, so this reads as (down and not on GUI) or released or
			// (scaled and not on GUI) or touched.
			if (device.isDown () && !touchGUI || device.isReleased () || device.isScaled () != 0 && !touchGUI || device.isTouched ()) {
				RaycastHit[] hits = Physics.RaycastAll (ray);
				
				if (hits != null && hits.Length > 0) {
					// Swap sort in descending order of transform y. After pass i, slot i holds the
					// highest remaining hit; for hits at y 1, 3, 2 the order becomes 3, 2, 1.
					for (int i = 0; i < hits.Length; i++) {
						for (int j = i; j < hits.Length; j++) {
							if (hits [i].transform.position.y < hits [j].transform.position.y) {
								RaycastHit tmp = hits [i];
								hits [i] = hits [j];
								hits [j] = tmp;
							}
						}
					}
				}
				if (device.isDown () && !touchGUI && hits != null) {
					foreach (RaycastHit hit in hits) {
						foreach (IMouseListener listener in array) {
							if (listener.isTarget (hit.transform)) {
								// hasMark limits onDown to one call per frame. It goes to the
								// first listener, in listener order, that claims the highest hit
								// any listener accepts.
								if (!hasMark) {
									hasMark = true;
									listener.onDown (device.getTouchPosition (), hit.point);
								}
							}
							
						}
					}
				}
				
				if (device.isReleased ()) {
					if (hits != null) {
						foreach (RaycastHit hit in hits) {
							foreach (IMouseListener listener in array) {
								// Every listener gets onRelease for every hit without an isTarget
								// check. Three hits and two listeners make six calls, and zero
								// hits make none.
								listener.onRelease (pos, hit.point);
							}
						}
						hasMark=false;
					}
				}
				
				foreach (IMouseListener listener in array) {
					// Each active listener tries the hits in sorted order until updateMouse
					// returns true, and that break ends only its own hit loop. In the null-hits
					// branch, a true result ends the loop over listeners instead.
					if (listener.isActive (hits)) {
						if (hits != null) {
							foreach (RaycastHit hit in hits) {
								if (listener.updateMouse (pos, hit.point)) {
									break;
								}
							}
						} else {
							if (listener.updateMouse (Vector2.zero, Vector3.zero)) {
								break;
							}
						}
					}
				}
			}
		}
	}
}
