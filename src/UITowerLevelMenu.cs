/*
 * Tower level-selection screen that forwards button input to callbacks stored by the register
 * methods, and writes hint, name and reset-count text. The hint area reports press and release as
 * two separate callbacks, so a listener is told both when a hold starts and when it ends. Level
 * and box clicks pass their argument on, while close, reset, shop and the hint events pass null.
 * The handlers are private and have no caller in the class, so they are reached by name.
 */
using UnityEngine;

/// <summary>
/// 爬塔关卡选择界面
/// </summary>
public class UITowerLevelMenu : UIComponent {
	int index;
	
	// 事件
	protected OnEvent buttonCloseClick;
	protected OnEvent buttonRuleClick;
	protected OnEvent buttonResetClick;
	protected OnEvent buttonShopClick;
	protected OnEvent buttonLevelClick;
	protected OnEvent buttonBoxClick;
	protected OnEvent buttonHintPress;
	protected OnEvent buttonHintRelease;
	
	protected static int LISTITEM_IMG = 0;
	protected static int LISTITEM_LABEL = 1;
	
	public GameObject cacheRoot;
	public GameObject HintLabel;
	public GameObject HintLabelName;
	public GameObject listItem;
	public UIGrid gridRoot;
	public UICenterOnChildNext centerRoot;
	public UIPanel root;
	public UILabel labelResetNum;
	
	
	public UILabel	labelCondition;
	public UISprite ImgCondition;
	public GameObject ThemeItem;
	
	public UITowerLevelMenu(){}
	public void setHint(string hint)
	{
		this.HintLabel.GetComponent<UILabel>().text = hint;
	}
	public void setHintName(string name)
	{
		this.HintLabelName.GetComponent<UILabel>().text = name;
	}
	public void setRemainTimes(string times)
	{
		this.labelResetNum.text = times;
	}
	
	
	/// <summary>
	/// Press and release are registered separately, and a listener set for one does not receive the
	/// other.
	/// </summary>
	public void registHintPressClick(OnEvent buttonHintPress)
	{
		this.buttonHintPress = buttonHintPress;
	}
	
	public void registHintReleaseClick(OnEvent buttonHintRelease)
	{
		this.buttonHintRelease = buttonHintRelease;
	}

	public void registRuleClick(OnEvent buttonRuleClick)
	{
		this.buttonRuleClick = buttonRuleClick;
	}
	
	
	public void registBoxClick(OnEvent buttonBoxClick)
	{
		this.buttonBoxClick = buttonBoxClick;
	}
	
	public void registLevelClick(OnEvent buttonLevelClick)
	{
		this.buttonLevelClick = buttonLevelClick;
	}
	
	public void registResetClick(OnEvent buttonResetClick)
	{
		this.buttonResetClick = buttonResetClick;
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
	/// Plays the cancel sound and passes null.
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
	
	//提示详情点击开始
	private void onHintDetailPress (object arg)
	{
		// Press and release both play the cancel sound and send null, so a listener cannot tell
		// which control raised them except by which callback fires.
		UIButtonTools.onButtonCancel ();
		if (buttonHintPress != null)
		{
			buttonHintPress (null);
		}
		Debug.Log ("onHintDetailPress");
	}
	
	//提示详情点击释放
	private void onHintDetailRelease (object arg)
	{
		UIButtonTools.onButtonCancel ();
		if (buttonHintRelease != null)
		{
			buttonHintRelease (null);
		}
		Debug.Log ("onHintDetailRelease");
	}
	/// <summary>
	/// Plays no sound and forwards the argument unchanged.
	/// </summary>
	private void onRuleClick (object arg)
	{
		if (buttonRuleClick != null)
		{
			buttonRuleClick (arg);
		}
		Debug.Log ("onRuleClick");
	}
	
	
	private void onResetClick (object arg)
	{
		UIButtonTools.onButtonClick ();
		if (buttonResetClick != null)
		{
			buttonResetClick (null);
		}
		Debug.Log ("onResetClick");
	}
	
	/// <summary>
	/// Level and box clicks forward their argument, so the callback receives whatever the clicked
	/// control supplied; reset and shop send null.
	/// </summary>
	private void onLevelClick (object arg)
	{
		UIButtonTools.onButtonClick ();
		if (buttonLevelClick != null)
		{
			buttonLevelClick (arg);
		}
		Debug.Log ("onLevelClick");
	}
	
	private void onBoxClick (object arg)
	{
		UIButtonTools.onButtonClick ();
		if (buttonBoxClick != null)
		{
			buttonBoxClick (arg);
		}
		Debug.Log ("onBoxClick");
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
}
