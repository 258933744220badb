/*
 * A purchase popup that pushes its root panel onto UIPopManager and sets it to local z -3000
 * before the base open runs, and pops it when closing completes. The setters write
 * caller-formatted strings into the labels. showVip switches between two groups of objects. Vip,
 * use and back clicks are dropped unless isOpenedUI() is true; otherwise they call UIButtonTools
 * and then the registered callback if set.
 */
using UnityEngine;
using utils;
using ui;

public class PopArenaBuyTimes : UIComponent {

	public UIPanel root;
	
	public UILabel LabelTodayNum;

	public UILabel LabelTodayMaxNum;

	public GameObject LabelNoTimes; 

	public GameObject LabelVip; 

	public GameObject buttonVip;

	public GameObject buttonUse; 

	public GameObject LabelBuyTimes; 

	public UILabel LabelCost;
	
	public UILabel LabelNum;

	public UISprite ResImg;

	protected OnEvent buttonUseClick;

	protected OnEvent buttonBackClick;

	protected OnEvent buttonVipClick;

	public override void open()
	{
		UIPopManager.getInstence().pushWindows(this.root);
		// The z of -3000 is reapplied on every open, before the base class starts its opening.
		this.root.transform.localPosition = new Vector3(0, 0, -3000f);
		base.open();
	}

	public override void onOpenComplete()
	{
		base.onOpenComplete();
	}

	public override void onCloseComplete()
	{
		UIPopManager.getInstence().popWindows(this.root);
		base.onCloseComplete();
	}

	public void registerVipClick(OnEvent buttonVipClick)
	{
		this.buttonVipClick = buttonVipClick;
	}

	public void registerUseClick(OnEvent buttonUseClick)
	{
		this.buttonUseClick=buttonUseClick;
	}

	public void registerBackClick(OnEvent buttonBackClick)
	{
		this.buttonBackClick=buttonBackClick;
	}

	protected void onVipClick(object arg)
	{
		if(!isOpenedUI())
			return;

		UIButtonTools.onButtonClick();

		if(buttonVipClick!=null) buttonVipClick(arg);
		
		Debug.Log("onVipClick");
	}
	
	protected void onUseClick(object arg)
	{
		if(!isOpenedUI())
			return;

		UIButtonTools.onButtonClick();

		if(buttonUseClick!=null) buttonUseClick(arg);

		Debug.Log("onUseClick");
	}

	protected void onBackClick(object arg)
	{
		if(!isOpenedUI())
			return;
		
		UIButtonTools.onButtonCancel();

		// Back passes null to its callback, while vip and use forward the click argument.
		if(buttonBackClick!=null) buttonBackClick(null);

		Debug.Log("onBackClick");
	}

	public void setNum(string num)
	{	
		LabelNum.text = num;
		
	}

	/// <summary>
	/// The color persists on the label until a later call sets another one.
	/// </summary>
	public void setTodayNum(string num,Color color)
	{
		LabelTodayNum.text = num;
		LabelTodayNum.color = color;
	}

	public void setTodayMaxNum(string num)
	{
		LabelTodayMaxNum.text = num;
	}

	public void setCost(string cost)
	{
		LabelCost.text = cost;
	}

	public void showVip(bool isShow)
	{
		// true hides the buy-times label and use button and shows the no-times label, vip label
		// and vip button. false does the reverse, so only one group is shown at a time.
		if(isShow)
		{
			NGUItools.ShowGameObject(LabelBuyTimes,false);
			NGUItools.ShowGameObject(buttonUse,false);

			NGUItools.ShowGameObject(LabelNoTimes,true);
			NGUItools.ShowGameObject(LabelVip,true);
			NGUItools.ShowGameObject(buttonVip,true);
		}
		else
		{
			NGUItools.ShowGameObject(LabelBuyTimes,true);
			NGUItools.ShowGameObject(buttonUse,true);

			NGUItools.ShowGameObject(LabelNoTimes,false);
			NGUItools.ShowGameObject(LabelVip,false);
			NGUItools.ShowGameObject(buttonVip,false);
		}
	}
}
