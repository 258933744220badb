/*
 * Tower challenge screen whose close, stop and go buttons forward to callbacks set through the
 * register methods. Close plays the cancel sound, while stop and go play the click sound. Each
 * handler passes null whatever argument it gets, and logs even when no callback is registered.
 */
using UnityEngine;

/// <summary>
/// 爬塔挑战界面
/// </summary>
public class UITowerThemeMenu : UIComponent {
	int index;
	
	// 事件
	protected OnEvent buttonCloseClick;
	protected OnEvent buttonStopClick;
	protected OnEvent buttonGoClick;

	
	protected static int LISTITEM_IMG = 0;
	protected static int LISTITEM_LABEL = 1;
	
	public GameObject listItem;
	public UIGrid gridRoot;
	public UICenterOnChildNext centerRoot;
	public UIScrollView scrollView;
	public UIPanel root;
	public GameObject btnGo;
	public GameObject btnStop;
	public GameObject efx;
	
	
	public UITowerThemeMenu(){}
	
	public void registCloseClick(OnEvent buttonCloseClick)
	{
		this.buttonCloseClick = buttonCloseClick;
	}
	public void registStopClick(OnEvent buttonStopClick)
	{
		this.buttonStopClick = buttonStopClick;
	}
	public void registGoClick(OnEvent buttonGoClick)
	{
		this.buttonGoClick = buttonGoClick;
	}
	
	
	
	
	/// <summary>
	/// Private and not called within the class, so it is reached by name; the argument is ignored.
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
	
	private void onStopClick (object arg)
	{
		UIButtonTools.onButtonClick ();
		if (buttonStopClick != null)
		{
			buttonStopClick (null);
		}
		Debug.Log ("onStopClick");
	}
	
	private void onGoClick (object arg)
	{
		UIButtonTools.onButtonClick ();
		if (buttonGoClick != null)
		{
			buttonGoClick (null);
		}
		Debug.Log ("onGoClick");
	}
	
	
}
