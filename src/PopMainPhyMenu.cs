/*
 * Popup with now, buy-times, next, full and gap labels and one close button. open pushes root on
 * the pop-window manager and onCloseComplete pops it. The close handler drops clicks while
 * isOpenedUI is false and passes null to its callback.
 */
using UnityEngine;

public class PopMainPhyMenu : UIComponent
{
    protected OnEvent buttonCloseClick;
    public UIPanel root;
    public UILabel LabelNow;
    public UILabel LabelBuyTimes;
    public UILabel LabelNext;
    public UILabel LabelFull;
    public UILabel LabelGap;

	public override void  open ()
	{
		ui.UIPopManager.getInstence().pushWindows(root);
        // After the push and before base.open, each opening sets root's local position to z =
        // -3000, replacing any earlier position of root.
        root.transform.localPosition = new Vector3(0f, 0f, -3000f);
		base.open ();
	}
	public override void  onOpenComplete ()
	{
		base.onOpenComplete ();
	}

	public override void  onCloseComplete ()
	{
        ui.UIPopManager.getInstence().popWindows(root);
		base.onCloseComplete ();
	}


	public void registerCloseClick(OnEvent buttonCloseClick)	
	{
		this.buttonCloseClick = buttonCloseClick;
	}

	 private void onCloseClick(object arg) {
	        
	    if (!isOpenedUI())
	        return;
		UIButtonTools.onButtonCancel();
		if(buttonCloseClick != null)
		{
			buttonCloseClick(null);
		}
        Debug.Log("onCloseClick");
	}

    public void setNow(string now)
    {
        LabelNow.text = now;
    }

    public void setBuyTimes(string buyTimes)
    {
        LabelBuyTimes.text = buyTimes;
    }

    public void setNext(string next)
    {
        LabelNext.text = next;
    }

    public void setFull(string full)
    {
        LabelFull.text = full;
    }

    public void setLabelGap(string gap)
    {
        LabelGap.text = gap;
    }

	
}
