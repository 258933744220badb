/*
 * Shop screen that forwards its button clicks to callbacks stored by the matching register methods
 * and shows one tab page at a time. Each handler plays the click sound, passes its argument on if
 * a callback is set, and logs either way.
 */
using UnityEngine;


/// <summary>
/// 商店界面
/// </summary>
public class UIShopMenu : UIComponent {
	
	// 事件
	protected OnEvent buttonTabClick;
	protected OnEvent buttonDiamondClick;
	protected OnEvent buttonExchangeClick;
	protected OnEvent buttonRmbClick;
	
	public GameObject[] tabList;
	
	
	public UIShopMenu () {
	}
	
	
	public void registTabClick(OnEvent buttonTabClick)
	{
		this.buttonTabClick = buttonTabClick;
	}
	
	public void registDiamondClick(OnEvent buttonDiamondClick)
	{
		this.buttonDiamondClick = buttonDiamondClick;
	}
	
	public void registExchangeClick(OnEvent buttonExchangeClick)
	{
		this.buttonExchangeClick = buttonExchangeClick;
	}
	
	public void registRmbClick(OnEvent buttonRmbClick)
	{
		this.buttonRmbClick = buttonRmbClick;
	}
	
	
	
	
	/// <summary>
	/// Private and not called within the class, so it is reached only by name; the argument is
	/// passed through unchanged.
	/// </summary>
	private void onTabClick (object arg)
	{
		UIButtonTools.onButtonClick ();
		if (buttonTabClick != null)
		{
			buttonTabClick(arg);
		}
		Debug.Log("onTabClick");
	}
	
	private void onDiamondClick (object arg)
	{
		UIButtonTools.onButtonClick ();
		if (buttonDiamondClick != null)
		{
			buttonDiamondClick(arg);
		}
		Debug.Log("onDiamondClick");
	}
	
	private void onExchangeClick (object arg)
	{
		UIButtonTools.onButtonClick ();
		if (buttonExchangeClick != null)
		{
			buttonExchangeClick(arg);
		}
		Debug.Log("onExchangeClick");
	}
	
	private void onRmbClick (object arg)
	{
		UIButtonTools.onButtonClick ();
		if (buttonRmbClick != null)
		{
			buttonRmbClick(arg);
		}
		Debug.Log("onRmbClick");
	}
	

	/// <summary>
	/// Moves the chosen page to the origin and every other page to x = 3000 instead of deactivating
	/// it. With three pages and index 1, page 1 sits at (0,0,0) and pages 0 and 2 sit at
	/// (3000,0,0). An index outside the array moves every page away.
	/// </summary>
	public void showTabView(int index)
	{
		for(int i = 0; i < tabList.Length ; i++)
		{
			if(i == index)
			{
				tabList[i].transform.localPosition = new Vector3(0,0,0);
			}else
			{
				tabList[i].transform.localPosition = new Vector3(3000,0,0);
			}
		}

	}
	
}
