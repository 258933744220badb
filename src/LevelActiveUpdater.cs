/*
 * A Unity component that, while running, sends an EVT_LEVELREFRESH event carrying its index to
 * every listener of the level pool. It sends once more than 30 seconds have passed since the last
 * send. Calling setRuning restarts that countdown.
 */
using UnityEngine;
using model;
using utils;
using COTK.Controller;
public class LevelActiveUpdater : MonoBehaviour {
    private const float TILL_TIME = 30f;
    GameObject fmObj;
    private float lastTime;
    private bool isRuning;
    private int index;
    public LevelActiveUpdater() {
        this.index = 0;
    }
    public void Start() {
        this.lastTime = Time.time;
    }
    public void setRuning(bool isRuning) {
        this.lastTime = Time.time;
        this.isRuning = isRuning;
    }
    public void setIndex(int index) {
        this.index = index;
    }
    public void Update() {
        if(!this.isRuning)
            return;
        // Nothing is sent when the level pool is null, but the timer is still reset.
        if(Time.time - lastTime > TILL_TIME) {
            this.lastTime = Time.time;
            if(model.GameManager.getInstance().getLevelPool() != null) {
                GameEvent evt = new GameEvent(EventConstants.EVT_LEVELREFRESH);
                evt.addArgs(this.index);
                model.GameManager.getInstance().getLevelPool().NotifyAll(evt);
            }
        }
    }
}
