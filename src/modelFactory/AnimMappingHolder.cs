/*
 * ScriptableObject asset holding a string-to-string dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

namespace modelFactory{
	public class AnimMappingHolder : ScriptableObject {
		public Dictionary<string,string> mapping;
	}
}
