using UnityEngine;

///<summary>
/// "英雄酒馆"界面
/// </summary>
public class UITarvenMenu : UIComponent {
	/// <summary>
	/// Never read in this class.
	/// </summary>
	int index;
	// 事件
	protected OnEvent buttonCloseClick;
	protected OnEvent buttonBackClick;
	protected OnEvent buttonEvoClick;
	protected OnEvent buttonFormationClick;
	protected OnEvent buttonHeroDexClick;
	protected OnEvent buttonHeroInfoClick;
	protected OnEvent buttonMergeClick;
	protected OnEvent buttonSellClick;
	
	public UITarvenMenu()
	{
	}
	
	/// <summary>
	/// 注册关闭按钮点击事件
	/// </summary>
	/// <param name="buttonCloseClick">Button close click.</param>
	public void registCloseClick(OnEvent buttonCloseClick)
	{
		this.buttonCloseClick = buttonCloseClick;
	}
	
	/// <summary>
	/// 注册回撤按钮点击事件
	/// </summary>
	/// <param name="buttonBackClick">Button back click.</param>
	public void registBackClick(OnEvent buttonBackClick)
	{
		this.buttonBackClick = buttonBackClick;
	}
	
	/// <summary>
	/// 注册进化点击事件
	/// </summary>
	/// <param name="buttonEvoClick">Button evo click.</param>
	public void registEvoClick(OnEvent buttonEvoClick)
	{
		this.buttonEvoClick = buttonEvoClick;
	}
	
	/// <summary>
	/// 注册阵型点击事件
	/// </summary>
	/// <param name="buttonFormationClick">Button formation click.</param>
	public void registFormationClick(OnEvent buttonFormationClick)
	{
		this.buttonFormationClick = buttonFormationClick;
	}
	
	/// <summary>
	/// 注册"英雄大成谱"点击事件
	/// </summary>
	/// <param name="buttonHeroDexClick">Button hero dex click.</param>
	public void registHeroDexClick(OnEvent buttonHeroDexClick)
	{
		this.buttonHeroDexClick = buttonHeroDexClick;
	}


	/// <summary>
	/// 注册英雄系信息点击事件
	/// </summary>
	/// <param name="buttonHeroInfoClick">Button hero info click.</param>
	public void registHeroInfoClick(OnEvent buttonHeroInfoClick)
	{
		this.buttonHeroInfoClick = buttonHeroInfoClick;
	}
	
	/// <summary>
	/// 注册融合点击事件
	/// </summary>
	/// <param name="buttonMergeClick">Button merge click.</param>
	public void registMergeClick(OnEvent buttonMergeClick)
	{
		this.buttonMergeClick = buttonMergeClick;
	}
	
	/// <summary>
	/// 注册卖出点击事件
	/// </summary>
	/// <param name="buttonSellClick">Button sell click.</param>
	public void registSellClick(OnEvent buttonSellClick)
	{
		this.buttonSellClick = buttonSellClick;
	}
	
	/// <summary>
	/// 关闭按钮被点击事件
	/// </summary>
	private void onCloseClick ()
	{
		// Close and back play the cancel sound. The other buttons play the normal click sound.
		UIButtonTools.onButtonCancel ();
		if (buttonCloseClick != null)
		{
			// Every handler in this menu gets null, never the button argument.
			buttonCloseClick (null);
		}
		Debug.Log ("onCloseClick");
	}
	
	/// <summary>
	/// 回退按钮被点击事件
	/// </summary>
	private void onBackClick ()
	{
		UIButtonTools.onButtonCancel ();
		if (buttonBackClick != null)
		{
			buttonBackClick (null);
		}
		Debug.Log ("onBackClick");
	}
	
	/// <summary>
	/// 进化按钮被点击事件
	/// </summary>
	private void onEvoClick (object arg)
	{
		// The arg received here is dropped; the handler gets null.
		UIButtonTools.onButtonClick ();
		if (buttonEvoClick != null)
		{
			buttonEvoClick (null);
		}
		Debug.Log ("onEvoClick");
	}
	
	/// <summary>
	/// 阵型按钮被点击事件
	/// </summary>
	private void OnFormationClick(object arg)
	{
		UIButtonTools.onButtonClick ();
		if (buttonFormationClick != null)
		{
			buttonFormationClick (null);
		}
		Debug.Log ("OnFormationClick");
	}
	
	/// <summary>
	/// "英雄大成谱"被点击事件
	/// </summary>
	private void OnDexClick(object arg)
	{
		UIButtonTools.onButtonClick ();
		if (buttonHeroDexClick != null)
		{
			buttonHeroDexClick (null);
		}
		Debug.Log ("OnDexClick");
	}
	
	/// <summary>
	/// 英雄信息被点击事件
	/// </summary>
	private void OnHeroInfoClick(object arg)
	{
		UIButtonTools.onButtonClick ();
		if (buttonHeroInfoClick != null)
		{
			buttonHeroInfoClick (null);
		}
		Debug.Log ("OnHeroInfoClick");
	}
	
	/// <summary>
	/// 融合按钮被点击事件
	/// </summary>
	private void OnMergeClick(object arg)
	{
		UIButtonTools.onButtonClick ();
		if (buttonMergeClick != null)
		{
			buttonMergeClick (null);
		}
		Debug.Log ("OnMergeClick");
	}
	
	/// <summary>
	/// 出售按钮被点击事件
	/// </summary>
	private void OnSellClick(object arg)
	{
		UIButtonTools.onButtonClick ();
		if (buttonSellClick != null)
		{
			buttonSellClick (null);
		}
		Debug.Log ("OnSellClick");
	}
}
