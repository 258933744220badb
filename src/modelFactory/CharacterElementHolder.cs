/*
 * ScriptableObject asset holding a list of serializable CharacterElement entries.
 */
using UnityEngine;
using System.Collections.Generic;

namespace modelFactory{

	public class CharacterElementHolder : ScriptableObject{

		public List<CharacterElement> content;
	}
}
