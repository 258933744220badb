/*
 * Runs the UIMessageMenu prefab as a stack menu: open asks ui.UIManager to load it under the
 * anchor. The first-instantiation callback wires the close button and builds the mail list, and
 * every completed open calls OnListOpenComplete. hide only closes the menu, destory also destroys
 * this object, and reopen simply opens it again.
 */
using UnityEngine;

using model;
using ui;
/// <summary>
/// 主场景下消息的弹出
/// </summary>
public class MessageUIManager : NUIManager, IObserver<GameEvent> {

	protected const string UI_PREFAB  = "UIMessageMenu";
	protected GameObject farmMenuControl;
	protected GameObject window;
	protected UIMessageMenu menu;
	public void update(IObservable<GameEvent> notifier, GameEvent evt) {
		
	}
	
	// Use this for initialization
	void Awake () {
		if (farmMenuControl == null) {
			farmMenuControl=GameObject.Find("villagePanel");
		}
	}
	
	public override void open(object arg){
		ui.UIManager.getInstance().openUI(UI_PREFAB, onOpenCompleted, onInstantiated, anchor);
	}
	
	
	public override void destory(object arg){
		if(menu!= null){
			menu.close();
		}
		Destroy(this.gameObject);
	}

	public override void hide(object arg){
		if(menu!= null){
			menu.close();
		}
	}
	
	
	public override void reopen(object arg)
	{
		open(null);
	}

	//--------------------------------------------------------------------------------------
	// 私有方法：
	//--------------------------------------------------------------------------------------
	private void initData() {
	}
	
	/// <summary>
	/// UI界面开启成功时调用的函数
	/// </summary>
	/// <param name="window"></param>
	private void onOpenCompleted(GameObject window){
		this.window = window;
		
		// menu is replaced only when a window arrives, so a null callback keeps the previous
		// reference.
		if (this.window != null) {
			menu = this.window.GetComponent<UIMessageMenu>();
			menu.OnListOpenComplete();
		}

	} 
	
	/// <summary>
	/// UI界面第一次创建成功时调用的函数
	/// </summary>
	/// <param name="window"></param>
	private void onInstantiated(GameObject  window){
		this.window = window;
		
		if (this.window != null) {
			menu = this.window.GetComponent<UIMessageMenu>();
			// Passes the inherited close method as the close-click handler.
			menu.RegistCloseClick(close);
			menu.InitMailList();
		}
	}
	
}
