/*
 * A singleton created on first use and kept across scenes, which shows a spinning wait icon and
 * keeps touch disabled while waits are open. UIWaiting and StopUIWaiting count nested waits in
 * waitTimes, and each pushes or pops a CameraManager touch disable. Update, about 30 times a
 * second, spins the icon and closes waits once the camera pause count drops to zero or after 20
 * seconds. StartConnecting and StopConnecting wrap that pair and set the static IsConnecting flag.
 */
using UnityEngine;
using COTK;
using COTK.Game;
using CYMEZO.Managers;
using System;

public class WaitingManager : MonoBehaviour {
	private static GameObject managerObj=null;
	private string UI_PATH="prefabs/menuRes/UIWaitMenu";
	private string UI_CENTER="Anchor center";
	private const float TIMEOUT=20.0f;
	private GameObject uiwindow=null;
	private GameObject center=null;
	private float lastTime;
	private float startTime;
	private UICamera uiCamera=null;
	private int waitTimes = 0;
	public static bool IsConnecting = false;
	/// <summary>
	/// The first call creates a persistent object carrying this component; later calls return that
	/// same component.
	/// </summary>
	public static WaitingManager getInstance(){
		if(managerObj==null){
			managerObj=new GameObject();
			managerObj.AddComponent<WaitingManager>();
			GameObject.DontDestroyOnLoad(managerObj);
		}
		return managerObj.GetComponent<WaitingManager>();
	}

	private UICamera GetUICamera(){
        if(uiCamera==null){
            uiCamera=GameObject.FindWithTag(TagConstants.UICAM_TAG).GetComponent<UICamera>();
		}
		return uiCamera;
    }
	
	// Use this for initialization
	void Start () {
		lastTime = Time.time;
	}

	public void StartConnecting()
	{
		Debug.Log("start connecting");
		UIWaiting();
		IsConnecting = true;
	}

	public void StopConnecting()
	{
        StopUIWaiting();
        IsConnecting = false;
	}
	
	public void UIWaiting(bool isShowIcon = true){
		// The count is clamped to the camera pause count before it is raised, so waits whose
		// disable was already popped elsewhere are dropped: waitTimes 3 with pause count 1 becomes
		// 1, then 2.
		waitTimes = Math.Min(waitTimes, CameraManager.GetInstance().GetCameraPauseCount());
        waitTimes++;
         Debug.Log(string.Format("start waiting...{0}", waitTimes.ToString()));
		lastTime = Time.time;
		startTime = Time.time;
        CheckUIWindow();
		// The window is reset to hidden and shown again only when isShowIcon is set, so a wait
		// without the icon still counts and still blocks touch.
		if(uiwindow!=null){
			uiwindow.SetActive(false);
		}
		if(uiwindow!=null && isShowIcon){
			uiwindow.SetActive(true);
		}
        CameraManager.GetInstance().PushTouchDisable();
	}

    public bool isWaiting()
    {
        return waitTimes > 0;
    }
	
	public void StopUIWaiting(){
		// Every call pops one touch disable, even when the count was already zero; the count then
		// stops at 0.
		waitTimes--;
		Debug.Log(string.Format("stop connection...{0}", waitTimes.ToString()));
        CameraManager.GetInstance().PopTouchDisable();
        if (waitTimes <= 0) {
            waitTimes = 0;
        }
		if(uiwindow!=null && waitTimes <= 0){
			uiwindow.SetActive(false);
		}
	}
	  
	private void CheckCenter(){
	    if(center==null){
	        center=GameObject.Find(UI_CENTER);
			}
	}
	
	private void CheckUIWindow(){
		if(uiwindow==null){
			CheckCenter();
			// Loaded from Resources and parented under the "Anchor center" object, which must
			// exist at this point.
			uiwindow=Instantiate(Resources.Load(UI_PATH)) as GameObject;
			uiwindow.transform.parent=center.transform;
			uiwindow.transform.localPosition=Vector3.zero;
			uiwindow.transform.localScale=new Vector3(1,1,1);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// 0.033333 s gives about 30 ticks per second, so the 10-degree turn below spins the icon
		// about 300 degrees per second.
		if((Time.time - lastTime)>0.033333f){
			lastTime = Time.time;
			if(waitTimes>0){
				CheckUIWindow();
				UIRefrence refer=uiwindow.GetComponent<UIRefrence>();
				refer.objs[0].transform.Rotate(new Vector3(0,0,-10));
                if (CameraManager.GetInstance().GetCameraPauseCount() <= 0) {
                    StopUIWaiting();
                }
                // After TIMEOUT seconds from the last UIWaiting, every open wait is closed, each
                // popping one touch disable. startTime is pushed to MaxValue so the timeout cannot
                // fire again until the next UIWaiting resets it.
                if (Time.time - startTime > TIMEOUT) {
                    while (waitTimes > 0) {
                        StopUIWaiting();
                        startTime = float.MaxValue;
                    }
                }
            }
        }
    }
}
