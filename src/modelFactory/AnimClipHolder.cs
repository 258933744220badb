/*
 * ScriptableObject asset holding one AnimationClip, read by MAnimClip's Clip getter.
 */
using UnityEngine;

namespace modelFactory{
	public class AnimClipHolder : ScriptableObject {
		public AnimationClip clip;
	}
}
