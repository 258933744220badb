/*
 * Callback signature that receives the created hero GameObject.
 */
using UnityEngine;

namespace modelFactory
{
	public delegate void HeroModelCreateDone (GameObject heroObj);
}
