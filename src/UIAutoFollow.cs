/*
 * Each frame snaps this object's world position to target's, and destroys itself once target is
 * null or destroyed.
 */
using UnityEngine;

public class UIAutoFollow : MonoBehaviour {

    public GameObject target;
	
	// Update is called once per frame
	void Update () {
        if (target == null)
        {
            GameObject.Destroy(this.gameObject);
            return;
        }
        this.transform.position = target.transform.position;
	}
}
