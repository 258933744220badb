/*
 * Quest window that holds callbacks registered by an outside controller and forwards button events
 * to them. Each private handler plays a button sound, calls its callback if one is set and logs
 * its own name. The close handler passes null to its callback, the accept, quit and finish
 * handlers take no argument and pass null, and the achievement handler plays no sound and passes
 * its argument on. showTabButton sets the tab sprites and colliders. The display and data methods
 * have empty bodies.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIQuestMenu : UIComponent 
{
	int index;

	#region regist fun
	//回调
	
	protected OnEvent buttonCloseClick;
	
	protected OnEvent buttonFinishClick;

	protected OnEvent buttonForwardClick;

	protected OnEvent buttonRefreshClick;

	protected OnEvent buttonAcceptClick;

	protected OnEvent buttonQuitClick;

	protected OnEvent buttonTabClick;

	protected OnEvent buttonAchiveRewardClick;

	protected OnEvent buttonQuestClick;

	//listQuest
	protected static int LISTQUEST_SLIDER=1;
	protected static int LISTQUEST_STAR1=2;
	protected static int LISTQUEST_STAR2=3;
	protected static int LISTQUEST_STAR3=4;
	protected static int LISTQUEST_LABELDESC=5;
	protected static int LISTQUEST_LABELNAME=6;
	protected static int LISTQUEST_BTNREWARD;
	protected static int LISTQUEST_IMGREWARD1=7;
	protected static int LISTQUEST_IMGREWARD2=8;
	protected static int LISTQUEST_LABELREWARD1=9;
	protected static int LISTQUEST_LABELREWARD2=10;
	protected static int LISTQUEST_LABEL;
	protected static int LISTQUEST_DATA=1;

	protected static string MAIN_PREFIX="renwuming1";
	protected static string SUB_PREFIX="renwu1";
	
	/**
	 * 注册击打成就奖励点击回调
	 **/
	public void registAchiveRewardClick(OnEvent buttonAchiveRewardClick)
	{
		this.buttonAchiveRewardClick=buttonAchiveRewardClick;
	}	
	
	/**
	 * 注册点击带感叹号任务回调
	 **/
	public void registQuestClick(OnEvent buttonQuestClick)
	{
		this.buttonQuestClick=buttonQuestClick;
	}
	
	/**
	 * 注册关闭按钮回调
	 **/
	public void registCloseClick(OnEvent buttonCloseClick)
	{
		this.buttonCloseClick=buttonCloseClick;
	}

	/**
	 * 注册完成按钮回调
	 **/
	public void registFinishClick(OnEvent buttonFinishClick)
	{
		this.buttonFinishClick=buttonFinishClick;
	}


	/**
	 * 注册接取按钮回调
	 **/
	public void registAcceptClick(OnEvent buttonAcceptClick)
	{
		this.buttonAcceptClick=buttonAcceptClick;
	}
	

	/**
	 * 注册放弃按钮回调
	 **/
	public void registQuitClick(OnEvent buttonQuitClick)
	{
		this.buttonQuitClick=buttonQuitClick;
	}

	/**
	 * 注册跳转按钮回调
	 **/
	public void registForwardClick(OnEvent buttonForwardClick)
	{
		this.buttonForwardClick=buttonForwardClick;
	}

	/**
	 * 注册刷新按钮回调
	 **/
	public void registRefreshClick(OnEvent buttonRefreshClick)
	{
		this.buttonRefreshClick=buttonRefreshClick;
	}

	/**
	 * 注册tab按钮回调
	 **/
	public void registTabClick(OnEvent buttonTabClick)
	{
		this.buttonTabClick=buttonTabClick;
	}
	#endregion
	
	#region event handlers
	/**
	 * 点击关闭
	 */
	private void onCloseClick(System.Object arg)
	{
		UIButtonTools.onButtonCancel();
		if(buttonCloseClick!=null){
			buttonCloseClick(null);
		}
	
       Debug.Log("onCloseClick");
	}

	/**
	 * 点击成就按钮
	 */
	private void onGetAchiveRewardClick(System.Object arg)
	{
		if(buttonAchiveRewardClick!=null){
			buttonAchiveRewardClick(arg);
		}		
       Debug.Log("onGetAchiveRewardClick");			
	}
	
	/**
	 * 点击接任务按钮
	 */
	private void onAcceptClick()
	{
		UIButtonTools.onButtonClick();
		if(buttonAcceptClick!=null){
			buttonAcceptClick(null);
		}		
       Debug.Log("onAcceptClick");		
	}

	/**
	 * 点击放弃任务按钮
	 */
	private void onQuitClick()
	{
		UIButtonTools.onButtonClick();
		if(buttonQuitClick!=null){
			buttonQuitClick(null);
		}		
       Debug.Log("onQuitClick");
		
	}

	/**
	 * 点击完成任务按钮
	 */
	private void onFinishClick()
	{
		UIButtonTools.onButtonClick();
		if(buttonFinishClick!=null){
			buttonFinishClick(null);
		}		
       Debug.Log("onFinishClick");
	}

	/**
	 * 点击跳转按钮
	 */
	private void onForwardClick(System.Object arg)
	{
		UIButtonTools.onButtonClick();
		if(buttonForwardClick!=null){
			buttonForwardClick(arg);
		}		
       Debug.Log("onForwardClick:");
	}

	/**
	 * 点击刷新按钮
	 */
	private void onRefreshClick(System.Object arg)
	{
		UIButtonTools.onButtonClick();
		if(buttonRefreshClick!=null){
			buttonRefreshClick(arg);
		}		
       Debug.Log("onRefreshClick:");
	}

	/**
	 * 点击tab按钮
	 */
	private void onTabClick(System.Object arg)
	{
		UIButtonTools.onButtonClick();
		if(buttonTabClick!=null){
			buttonTabClick(arg);
		}		
       Debug.Log("onTabClick:");
	}

	/**
	 * 点击追踪对应活动
	 */
	private void onQuestClick(System.Object arg)
	{
		UIButtonTools.onButtonClick();
		if(buttonQuestClick!=null){
			buttonQuestClick(arg);
		}		
       Debug.Log("onQuestClick:");
	}
	#endregion
	
	#region show/set fun

	public GameObject[] rootTab;

	public GameObject[] listRoot;

	public GameObject[] listItem;

	public GameObject cacheRoot;

	public UIGrid[] gridRoot;

	public UIPanel root;

	public GameObject[] tabBtn;

	public GameObject HintLabel;

	/// <summary>
	/// Sprite names for tab states: index 0 for a tab that can be clicked, index 1 for the selected
	/// tab.
	/// </summary>
	protected string[] btnName={"label_on","label_down"};

	/**
	 * 根据index显示tabbutton
	 * 
	 */

	public void showTabButton(int index)
	{
		// With three tabs and index 1, tab 1 gets the second sprite and loses its collider, so it
		// cannot be clicked again; tabs 0 and 2 get the first sprite and stay clickable. An index
		// outside the range leaves every tab unselected.
		for(int i=0;i<tabBtn.Length;++i)
		{
		   UISprite sprite=tabBtn[i].GetComponent<UISprite>();
			if(i==index){ //选中
				sprite.spriteName=btnName[1];				
				tabBtn[i].collider.enabled=false;
			}else{
				sprite.spriteName=btnName[0];				
				tabBtn[i].collider.enabled=true;
			}
		}
	}

	public void showQuestDetail(CYMEZO.Game.QuestProgress quest){

	}

	protected void showQuestReward(CYMEZO.Game.QuestSource questSource){
	
	}

	/// <summary>
	/// Nine entries, the first empty; entries 1 to 4 are repeated as entries 5 to 8.
	/// </summary>
	protected string[] rewardName={"","Money","RMB","Wine","icon_rmb","Money","RMB","Wine","icon_rmb"};


	#endregion
	

	
    #region data func
	
	public void setReward(int index,int type,string val)
	{
		
	}
	
	public void updateMenu(List<CYMEZO.Game.QuestProgress> questList,int index){	
		
	}
	
	#endregion
}
