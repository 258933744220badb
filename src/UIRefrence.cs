/*
 * Holds an array of object references and one untyped value, both set from outside.
 */
using UnityEngine;

public class UIRefrence : MonoBehaviour {

	public GameObject[] objs;

	public object data;
}
