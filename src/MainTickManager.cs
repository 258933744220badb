/*
 * Calls DataSender.Tick from Update at most once per 30 seconds of Time.time, starting once
 * Time.time reaches 30.
 */
using UnityEngine;
using COTK.Controllers;

public class MainTickManager : MonoBehaviour {
	const float TICK_TIME = 30f;
	private float lastTime = 0;
	void Update () {
		if (Time.time - lastTime >= TICK_TIME) {
			lastTime = Time.time;
			DataSender.Tick();
		}
	}
}
