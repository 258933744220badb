/*
 * Scrolls the view by moveStep along y each time more than timeStep seconds have passed since the
 * last move; with timeStep 0 it moves every frame.
 */
using UnityEngine;

public class TestRollScrollView : MonoBehaviour {
	public UIScrollView view;
	public float lastTime;
	public float timeStep;
	public float moveStep=2;
	// Update is called once per frame
	void Update () {
		if((Time.time - lastTime)>timeStep){
			lastTime = Time.time;
			if(view!=null){
				view.MoveRelative(new Vector3(0,moveStep,0));
			}
		}
	}
}
