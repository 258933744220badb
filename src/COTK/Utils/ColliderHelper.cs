/*
 * Gives a collider's local height: the box size's y or the capsule's height; any other collider
 * type logs an error and returns 0.
 */
using UnityEngine;
using CYMEZO.Game;

namespace COTK.Utils
{
	public static class ColliderHelper
	{
		public static float GetRelativeHeight(this Collider collider)
		{
			if (collider is BoxCollider) {
				BoxCollider boxCollider = (BoxCollider)collider;
				return (boxCollider.size.y);
			} else if(collider is CapsuleCollider)
			{
				CapsuleCollider boxCollider = (CapsuleCollider)collider;
				return (boxCollider.height);
			}
			Debug.LogError(string.Format("Unsupported collider type : {0}", collider.GetType().ToString()));
			return 0.0f;
		}
	}
}
