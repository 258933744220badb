/*
 * Plays a timed intro. Four word sprites are shown one after another, each with a mask sprite
 * placed over it and then slid downward. All the words then fade out, an opening-talk sprite
 * appears, and after a short pause menuLoadingDone is called. Start finds and hides the sprites,
 * and Update advances a step counter at a throttled rate.
 */
using UnityEngine;

public class IntroduceMenuBehavior : MonoBehaviour {
	protected GameObject word1;
	protected GameObject word2;
	protected GameObject word3;
	protected GameObject word4;
	protected GameObject openTalk;
	protected GameObject mask;
	/// <summary>
	/// Time of the last processed tick, so Update acts at most about 30 times per second.
	/// </summary>
	protected float lastTime;
	/// <summary>
	/// Tick counter; the animation acts only when it exceeds 2.
	/// </summary>
	protected int turn;
	protected int step;
	/// <summary>
	/// False while the current step's setup is still due; true while that step's animation runs.
	/// </summary>
	protected bool stepRun;
	/// <summary>
	/// Actions waited during the final pause.
	/// </summary>
	protected int lastStop;

	void Update () {
		if(Time.time - lastTime > 0.033333f) {
			lastTime = Time.time;
			// Turn is reset to 0 and then incremented to 1, so the next action comes at turn 3:
			// every third throttled tick, roughly ten per second.
			if(turn > 2) {
				// Setup runs once per step and step is then advanced, so the animation branch
				// below sees the next step's number.
				if(!stepRun) {
					if(step == 0) {
						word1.renderer.enabled = true;
						mask.renderer.enabled = true;

						mask.transform.position = new Vector3(word1.transform.position.x, word1.transform.position.y, 
						                                      word1.transform.position.z - 1);
					} else if(step == 1) {
						word2.renderer.enabled = true;
						mask.renderer.enabled = true;
						
						mask.transform.position = new Vector3(word2.transform.position.x, word2.transform.position.y, 
						                                      word2.transform.position.z - 1);
					} else if(step == 2) {
						word3.renderer.enabled = true;
						
						mask.renderer.enabled = true;
						
						mask.transform.position = new Vector3(word3.transform.position.x, word3.transform.position.y, 
						                                      word3.transform.position.z - 1);
					} else if(step == 3) {
						word4.renderer.enabled = true;
						
						mask.renderer.enabled = true;
						
						mask.transform.position = new Vector3(word4.transform.position.x, word4.transform.position.y, 
						                                      word4.transform.position.z - 1);
					} else if(step == 4) {
						mask.renderer.enabled = false;
					} else if(step == 5) {
						openTalk.renderer.enabled = true;

						word1.renderer.enabled = false;
						word2.renderer.enabled = false;
						word3.renderer.enabled = false;
						word4.renderer.enabled = false;
					} else if(step == 6) {
						menuLoadingDone(null);
					}

					stepRun = true;
					// Once step 6 has run, step becomes 7; no branch matches, stepRun stays true,
					// and the sequence stops.
					step ++;
				} else {
					// Steps 1 to 4 here animate the word shown by the previous setup: the mask
					// moves down 20 units per action until its y drops below -120.
					if(step < 5) {
						if(mask.renderer.enabled) {
							mask.transform.position = new Vector3(mask.transform.position.x, mask.transform.position.y-20 , mask.transform.position.z);
							
							if(mask.transform.position.y < -120) {
								stepRun = false;
							}
						}
					} else if(step == 5) {
						// All four words lose 0.1 alpha per action, but only word1's alpha decides
						// when the fade ends.
						Color c = word1.renderer.material.color;
						c.a -= 0.1f;
						word1.renderer.material.color = c;		
						
						Color c2 = word2.renderer.material.color;
						c2.a -= 0.1f;
						word2.renderer.material.color = c2;		
						
						Color c3 = word3.renderer.material.color;
						c3.a -= 0.1f;
						word3.renderer.material.color = c3;		
						
						Color c4 = word4.renderer.material.color;
						c4.a -= 0.1f;
						word4.renderer.material.color = c4;		
						
						if(c.a <= 0) {
							stepRun = false;
						}
					} else if(step == 6) {
						// Counts 1, 2, 3 before releasing, a pause of three actions.
						lastStop ++;
						if(lastStop > 2) {
							stepRun=false;
						}
					}
				}
			 
				turn = 0;
			}
			turn ++;
		}
	}
	void Start () {
		lastTime = Time.time;
		// Each named object must exist, since Find returns null otherwise and the lines below
		// dereference it.
		word1 = GameObject.Find ("w1");
		word2 = GameObject.Find ("w2");
		word3 = GameObject.Find ("w3");
		word4 = GameObject.Find ("w4");
		openTalk = GameObject.Find ("openTalk");
		
		mask = GameObject.Find ("mask");
		
		word1.renderer.enabled = false;
		word2.renderer.enabled = false;
		word3.renderer.enabled = false;
		word4.renderer.enabled = false;
		openTalk.renderer.enabled = false;
		
		mask.renderer.enabled = false;

		turn = 0;
		step = 0;
		stepRun = false;
		lastStop = 0;
	}
	public void menuLoadingDone(object data) {
	}
}
