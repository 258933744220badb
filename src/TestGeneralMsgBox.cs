/*
 * Test harness that opens "UIGeneralMsgBox" under parent one second after Start, with isStart
 * allowing only one open. When the window is instantiated, it registers log-only handlers for the
 * left and right buttons, sets a title and text, and pushes the window's UIPanel onto
 * UIPopManager.
 */
using UnityEngine;
using ui;
using CYMEZO.Game;
using OBRONEX.BundleManager;

public class TestGeneralMsgBox : MonoBehaviour
{
	bool isStart = false;
	public Transform parent = null;
	GameObject window;
	// Use this for initialization
	void Start()
	{
		AssetBundleLoader.getInstance();
		UIManager uiMgr = UIManager.getInstance();
		Invoke("init", 1.0f);
	}    
	
	void onConfirmClick(object obj){
		Debug.Log("onConfirmClick");
	}
	
	void onCancelClick(object obj){
		Debug.Log("onCancelClick");
	}
	
	void onInstantiated(GameObject window)
	{
		this.window = window;
		if (this.window != null)
		{
			UIGeneralMsgBox msgBox = this.window.GetComponent<UIGeneralMsgBox>();
			
			msgBox.registLeftButtonClick("ok", onConfirmClick);
			msgBox.registRightButtonClick("cancel", onCancelClick);
			msgBox.setTitle("123");
			msgBox.setTxt("hehe");
			
			UIPanel panel = this.window.GetComponent<UIPanel>();
			
			UIPopManager.getInstence().pushWindows(panel);
		}
	}
	
	void init()
	{
		if (!isStart)
		{
			isStart = true;
			UIManager.getInstance().openUI("UIGeneralMsgBox", onOpenCompleted, onInstantiated, parent);
		}
	}
	
	void onOpenCompleted(GameObject go)
	{
		
	}
}
