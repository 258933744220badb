using UnityEngine;

public class GridWithIdx : MonoBehaviour {
	/// <summary>
	/// Index of the item this cell shows and of its place in the cache.
	/// </summary>
	public int itemIdx;
	public int cacheIdx;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
