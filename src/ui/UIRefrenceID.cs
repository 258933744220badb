/*
 * Holds an array of GameObjects exposed to the Unity inspector.
 */
using UnityEngine;


namespace ui
{
	public class UIRefrenceID : MonoBehaviour{	

			public GameObject[] objs;
	}
}
