/*
 * Reward notice that shows reward text and passes null to one registered close callback.
 */
using UnityEngine;

public class PopMainGetRewardMenu : UIComponent
{

	protected OnEvent buttonCloseClick;

	public UIPanel root;
	public UILabel LabelRewardGet;
    public UISprite ResIcon;

	public override void onOpenComplete ()
	{
		// The panel is pushed when opening completes rather than in open, and it is popped when
		// closing completes.
		ui.UIPopManager.getInstence().pushWindows(root);
		base.onOpenComplete ();
	}

	public override void onCloseComplete ()
	{
		ui.UIPopManager.getInstence().popWindows(root);
		base.onCloseComplete ();
	}

	public void registerCloseClick(OnEvent buttonCloseClick)
	{
		this.buttonCloseClick = buttonCloseClick;
	}

	 private void onCloseClick(object arg) {
	        
		UIButtonTools.onButtonCancel();
		if(buttonCloseClick != null)
		{
			buttonCloseClick(null);
		}

        Debug.Log("onCloseClick");
	}

	public void setRewardGet(string reward)
	{
		LabelRewardGet.text = reward;
	}
}
