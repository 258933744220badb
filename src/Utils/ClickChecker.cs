/*
 * Tells whether a ray hits the given transform, even behind other colliders.
 */
using UnityEngine;

namespace utils {
	public class ClickChecker {
		public static bool isIn(Ray ray, Transform t){
			RaycastHit[] hits = Physics.RaycastAll(ray);
			foreach(RaycastHit hit in hits)
				if(hit.transform == t)
					return true;
			return false;
		}
	}
}
