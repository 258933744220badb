/*
 * Runs the battle's per-tick loop as a Unity component. While not paused, FixedUpdate counts down
 * TimeLeft, ticks the game manager's battle manager, makes each registered unit controller act and
 * advances live bullets. While paused, only controllers queued with AddRunOnPause act. Pause and
 * Restore nest through a counter, so the battle resumes only when the count returns to zero.
 * Events go to the controllers first and then to subscribed delegates, and delayed callbacks run
 * as coroutines that CancelInvokeLater can void.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using model;
using model.skill;
using efx;
using System.Linq;
using COTK.Controllers;

/// <summary>
/// Signature for listeners added with AddOnBattleEvent; each listener receives every event passed
/// to dispatchEvent, after the unit controllers have seen it.
/// </summary>
public delegate void OnBattleEvent(GameEvent evt);

public class BattleEnvironment : MonoBehaviour {
	private LinkedList<BattleUnitController> controllers;
	/// <summary>
	/// Controllers that still act while paused; the list is emptied when the last Restore resumes
	/// the battle.
	/// </summary>
	private LinkedList<BattleUnitController> runOnPause;
	private LinkedList<Bullet> bullets;
	private OnBattleEvent onBattleEvent;
	/// <summary>
	/// Seconds loaded into TimeLeft by ResetTime.
	/// </summary>
	protected static readonly float TIMEOUT = 90f;
	private EfxManager efxManager;
	private SkillManager skillManager;

	public float TimeLeft { get; private set; }

	private bool isPause;

	/// <summary>
	/// Nesting depth of Pause calls; only the first Pause and the Restore that brings the count
	/// back to zero change any state.
	/// </summary>
	private int pauseTime;

	public bool battling;

	/// <summary>
	/// CancelInvokeLater bumps this value; a pending CallLater runs its callback only if the value
	/// still equals the one it captured when it was scheduled.
	/// </summary>
	private int invokeGeneration;

    /// <summary>
    /// When set, each bullet passed to addBullet is reparented under this transform.
    /// </summary>
    public Transform battlePlane;

	/// <summary>
	/// The lists are created here, so addBattleUnitController ignores controllers offered before
	/// Start runs; both managers come from the GameManager singleton.
	/// </summary>
	public void Start()
	{
		isPause = false;
		controllers = new LinkedList<BattleUnitController> ();
		runOnPause = new LinkedList<BattleUnitController> ();
		bullets = new LinkedList<Bullet> ();
		efxManager = GameManager.getInstance ().getEfxManager ();
		skillManager = GameManager.getInstance ().getSkillManager ();
	}

	/// <summary>
	/// Time of the last countdown step. Pause sets it to -1, so the first unpaused tick restarts
	/// from the current time and paused time never reaches TimeLeft.
	/// </summary>
	private float lastUpdateTime;


	/// <summary>
	/// Adds each controller at most once, and does nothing if Start has not created the list yet.
	/// </summary>
	public void addBattleUnitController(BattleUnitController ctrller){
		if (controllers != null && !controllers.Contains (ctrller)) {
			controllers.AddLast (ctrller);
		}
	}
	public void removeBattleUnitController(BattleUnitController ctrller){
		controllers.Remove (ctrller);
	}

	public void FixedUpdate()
	{
		if (!isPause) {
			if (lastUpdateTime < 0) {
				lastUpdateTime = Time.time;
			}
			// The countdown moves in steps larger than 0.2 s. With a mark of 10.0 and Time.time at
			// 10.25, TimeLeft drops by 0.25 and the mark moves to 10.25; smaller gaps accumulate
			// until they pass the threshold.
			if (Time.time - lastUpdateTime > 0.2f) {
				TimeLeft -= Time.time - lastUpdateTime;
				lastUpdateTime = Time.time;
			}

            if (GameManager.getInstance().battleManager != null)
            {
                GameManager.getInstance().battleManager.Update();
            }
			// Iterates a snapshot, so a controller's act may add or remove controllers without
			// breaking the loop; controllers whose unit has no root are skipped.
			foreach (var controller in controllers.ToArray()) {
				if(controller != null && controller.getBattleUnit().getRoot() != null )
					controller.act ();
			}
            {
                // Walks the nodes by hand and saves Next before any removal, so destroyed or
                // inactive bullets are dropped in the same pass that updates the rest.
                var node = bullets.First;
                while (node != null)
                {
                    var next = node.Next;
                    if (node.Value == null ||!node.Value.gameObject.activeSelf)
                    {
                        bullets.Remove(node);
                    }
                    else
                        node.Value.updateBullet();
                    node = next;
            	}

            }
		} else {
			foreach(var ctrller in runOnPause.ToList()){
				if(ctrller != null && ctrller.getBattleUnit().getRoot() != null )
					ctrller.act ();
			}
		}
	}

	public void AddRunOnPause(BattleUnitController contrller)
	{
		runOnPause.AddLast (contrller);
	}

	public void addBullet(Bullet bullet)
	{
        if (bullet != null)
        {
            if (battlePlane != null)
            {
                bullet.transform.parent = battlePlane;
            }
            bullets.AddLast(bullet);
        }
    }

	/// <summary>
	/// Only the first of nested calls pauses anything; logicOnly stops the tick loop but leaves
	/// unit renderers running.
	/// </summary>
	public void Pause(bool logicOnly = false)
	{
		pauseTime++;
		if (pauseTime > 1)
			return;
		if (GameManager.getInstance ().battleManager != null && !logicOnly)
		{
			foreach (var battleUnit in GameManager.getInstance().battleManager.GetActiveBattleUnit())
			{
				battleUnit.getBattleUnitRenderer().pause();
			}
		}
		isPause = true;
		lastUpdateTime = -1;
	}
	
	public void Restore()
	{
		// Each call undoes one Pause, and the count is clamped at zero. On resume, the renderers
		// of active units are restored and the pause-only list is cleared.
		pauseTime--;
		if (pauseTime <= 0) {
			pauseTime = 0;
			if (GameManager.getInstance().battleManager != null)
			{
				foreach (var battleUnit in GameManager.getInstance().battleManager.GetActiveBattleUnit())
				{
					battleUnit.getBattleUnitRenderer().restore();
				}
			}
			isPause = false;
			runOnPause.Clear ();
		}
	}

	public void AddOnBattleEvent(OnBattleEvent onBtlEvent)
	{
		onBattleEvent += onBtlEvent;
	}

	public void RemoveOnBattleEvent(OnBattleEvent onBtlEvent)
	{
		onBattleEvent -= onBtlEvent;
	}

	/// <summary>
	/// Controllers receive the event in list order, before any delegate subscriber.
	/// </summary>
	public void dispatchEvent(GameEvent evt)
	{
		foreach (var ctrller in controllers) {
			ctrller.onEvent(evt);
		}
		if (onBattleEvent != null) {
			onBattleEvent(evt);
		}
	}

	/// <summary>
	/// Runs callback after timeInSec seconds on this component's coroutines; the callback is
	/// skipped if CancelInvokeLater runs in between.
	/// </summary>
	public void InvokeLater(System.Action callback, float timeInSec)
	{
		StartCoroutine (CallLater (callback, timeInSec));
	}

	public void CancelInvokeLater()
	{
		// Stopping by name does not match coroutines started with an IEnumerator as in
		// InvokeLater, so pending callbacks are skipped by advancing the generation instead.
		StopCoroutine ("CallLater");
		invokeGeneration++;
	}

	private IEnumerator CallLater(System.Action callback, float timeInSec)
	{
		int generation = invokeGeneration;
		yield return new WaitForSeconds(timeInSec);
		if (generation == invokeGeneration)
			callback ();
	}

	/// <summary>
	/// Restarts the countdown at TIMEOUT seconds, measured from now.
	/// </summary>
	public void ResetTime()
	{
		TimeLeft = TIMEOUT;
		lastUpdateTime = Time.time;
	}

	// Update is called once per frame
	public void Update () {

	}

	/// <summary>
	/// Returns a float from Unity's Random between 0 and 1, with both ends included.
	/// </summary>
	public float RandNextDouble() {
		return Random.Range (0.0f, 1.0f);
	}
}
