/*
 * A popup whose root panel is pushed onto UIPopManager when opening completes and popped when
 * closing completes. Callers store OnEvent callbacks through the regist methods. Each private
 * click handler returns early unless isOpenedUI() is true. It then calls
 * UIButtonTools.onButtonCancel for close or onButtonClick otherwise, and invokes the stored
 * callback if one is set. showQuestDetail shows or hides the detail panel only by moving it along
 * z.
 */
using System.Collections.Generic;
using UnityEngine;
using utils;
using ui;
using CYMEZO.Game;

public class PopActiveMenu : UIComponent {

	private int index;

	protected string[] rewardName = new string[]{"","Money","RMB", "Wine", "icon_rmb", "Money","RMB", "Wine", "icon_rmb"};

	protected OnEvent buttonCloseClick;

	protected OnEvent buttonFinishClick;

	protected OnEvent buttonForwardClick;

	protected OnEvent buttonQuitClick;

	protected OnEvent buttonQuestClick;

	public GameObject detailRoot;

	public GameObject listRoot;

	public GameObject listItem;

	public GameObject cacheRoot;

	public UIGrid gridRoot;

	public UIPanel root;

	public override void onOpenComplete()
	{
		// The push here and the pop in onCloseComplete use the same root, so each completed open
		// is matched by one pop.
		UIPopManager.getInstence().pushWindows(this.root);
		base.onOpenComplete();
	}

	public override void onCloseComplete()
	{
		UIPopManager.getInstence().popWindows(this.root);
		base.onCloseComplete();
	}

	public void registQuestClick(OnEvent buttonQuestClick) {
		
		this.buttonQuestClick= buttonQuestClick;
		
	}

	public void registCloseClick(OnEvent buttonCloseClick) {
		
		this.buttonCloseClick = buttonCloseClick;
		
	}

	public void registFinishClick(OnEvent buttonFinishClick) {
		
		this.buttonFinishClick = buttonFinishClick;
		

	}

	public void registForwardClick(OnEvent buttonForwardClick) {
		
		this.buttonForwardClick = buttonForwardClick;
		
	}
	
	private void onCloseClick() {

		if(!isOpenedUI())
			return;

		UIButtonTools.onButtonCancel();
		
		// Close and finish pass null to their callbacks, while forward and quest pass on the click
		// argument.
		if(buttonCloseClick != null)
			buttonCloseClick(null);
		
		Debug.Log("onCloseClick");
		
	}
	
	private void onFinishClick() {

		if(!isOpenedUI())
			return;

		UIButtonTools.onButtonClick();

		if(buttonFinishClick != null)
			buttonFinishClick(null);
		
		Debug.Log("onFinishClick");
		
	}
	
	private void onForwardClick(object arg) {

		if(!isOpenedUI())
			return;

		UIButtonTools.onButtonClick();
		
		if(buttonForwardClick != null)
			buttonForwardClick(arg);
		
		Debug.Log("onForwardClick:");

	}

	private void onQuestClick(object arg) {

		if(!isOpenedUI())
			return;

		UIButtonTools.onButtonClick();
		
		if(buttonQuestClick != null)
			buttonQuestClick(arg);
		
		Debug.Log("onQuestClick:");

	}

	public void showQuestDetail(bool isShow)
	{
		if (isShow)
		{
			// Only z changes: 0 brings the detail panel back and 10000 moves it far along z, while
			// x and y keep their current values.
			detailRoot.transform.localPosition = new Vector3(detailRoot.transform.localPosition.x, detailRoot.transform.localPosition.y, 0);
		}
		else
		{
			detailRoot.transform.localPosition = new Vector3(detailRoot.transform.localPosition.x, detailRoot.transform.localPosition.y, 10000f);		
		}
	}

	protected void showQuestReward(QuestSource questSource) {


	}

	public void setReward(int index, int type, string val) {
		
	}

	public void updateMenu(List<QuestProgress> questList, int index)
	{

	}
}
