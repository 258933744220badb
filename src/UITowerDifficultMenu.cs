/*
 * Tower difficulty screen that relays its close, rule, enter and shop buttons to callbacks stored
 * by the register methods, and shows a hint and a reset count as text. The handlers are private
 * and have no caller in the class, so they are reached by name. Each handler logs even when no
 * callback is set.
 */
using UnityEngine;

/// <summary>
/// 爬塔难度选择界面
/// </summary>
public class UITowerDifficultMenu : UIComponent {
	int index;
	
	// 事件
	protected OnEvent buttonCloseClick;
	protected OnEvent buttonRuleClick;
	protected OnEvent buttonEnterClick;
	protected OnEvent buttonShopClick;
	
	protected static int LISTITEM_IMG = 0;
	protected static int LISTITEM_LABEL = 1;
	
	public GameObject cacheRoot;
	public GameObject HintLabel;
	public GameObject listItem;
	public UIGrid gridRoot;
	public UICenterOnChildNext centerRoot;
	public UIPanel root;
	public UILabel labelResetNum;
	
	public UITowerDifficultMenu(){}
	/// <summary>
	/// Looks up the UILabel on HintLabel on every call.
	/// </summary>
	public void setHint(string hint)
	{
		this.HintLabel.GetComponent<UILabel>().text = hint;
	}
	
	public void registRuleClick(OnEvent buttonRuleClick)
	{
		this.buttonRuleClick = buttonRuleClick;
	}
	
	
	public void registEnterClick(OnEvent buttonEnterClick)
	{
		this.buttonEnterClick = buttonEnterClick;
	}
	
	
	//关闭
	public void registCloseClick(OnEvent buttonCloseClick)
	{
		this.buttonCloseClick = buttonCloseClick;
	}
	
	
	
	public void registShopClick(OnEvent buttonShopClick)
	{
		this.buttonShopClick = buttonShopClick;
	}
	
	
	
	/// <summary>
	/// Plays the cancel sound and always passes null to the callback.
	/// </summary>
	private void onCloseClick (object arg)
	{
			UIButtonTools.onButtonCancel ();
			if (buttonCloseClick != null)
			{
				buttonCloseClick (null);
			}
		Debug.Log ("onCloseClick");
	}
	
	
	/// <summary>
	/// Unlike the other handlers, this one plays no sound and forwards its argument unchanged.
	/// </summary>
	private void onRuleClick (object arg)
	{
		if (buttonRuleClick != null)
		{
			buttonRuleClick (arg);
		}
		Debug.Log ("onRuleClick");
	}
	
	
	/// <summary>
	/// Enter and shop play the click sound and pass null rather than the argument.
	/// </summary>
	private void onEnterClick (object arg)
	{
		UIButtonTools.onButtonClick ();
		if (buttonEnterClick != null)
		{
			buttonEnterClick (null);
		}
		Debug.Log ("onEnterClick");
	}
	private void onShopClick (object arg)
	{
		UIButtonTools.onButtonClick ();
		if (buttonShopClick != null)
		{
			buttonShopClick (null);
		}
		Debug.Log ("onShopClick");
	}
	
	public void setRemainTimes(string times)
	{
		this.labelResetNum.text = times;
	}
}
