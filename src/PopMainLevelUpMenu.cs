/*
 * Level-up popup with level, energy, max energy, formation and description labels and with forward
 * and close buttons. root is pushed on the pop-window manager when opening completes and popped
 * when closing completes. Both handlers report a cancel to UIButtonTools and pass null to their
 * callback without checking isOpenedUI. showTxt toggles the text block held by rooPos.
 */
using UnityEngine;

public class PopMainLevelUpMenu : UIComponent
{
    protected OnEvent buttonCloseClick;
    protected OnEvent buttonForwardClick;

    public UIPanel root;
    public UILabel LabelLv;
    public UILabel LabelEnergy;
    public UILabel LabelMaxEnergy;
    public UILabel LabelFormation;
    public GameObject rooPos;
    public GameObject IconPos;
    public UILabel labelDesc;
    public GameObject imgIcon;
    public GameObject btnForward;
    public GameObject bg;

    public override void  onOpenComplete ()
	{
		ui.UIPopManager.getInstence().pushWindows(root);
        base.onOpenComplete ();
	}

	public override void  onCloseComplete ()
	{
        ui.UIPopManager.getInstence().popWindows(root);
		base.onCloseComplete ();
	}


    public void registerForwardClick(OnEvent buttonForwardClick)
	{
		this.buttonForwardClick = buttonForwardClick;
	}
    public void registerCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }

	private void onForwardClick(object arg)
	{
        
		UIButtonTools.onButtonCancel();
		if(buttonForwardClick != null)
		{
            buttonForwardClick(null);
		}
        Debug.Log("onForwardClick");
	}

    private void onCloseClick(object arg)
    {
        
        UIButtonTools.onButtonCancel();
        if (buttonCloseClick != null)
        {
            buttonCloseClick(null);
        }
        Debug.Log("onCloseClick");
    }

    public void setDesc (string desc)
    {
        labelDesc.text = desc;
    }
    public void setLv (string lv)
    {
        LabelLv.text = lv;
    }
		
    public void setEnergy (string energy)
   	{
   	    LabelEnergy.text = energy;
   	}

    public void setMaxEnergy (string energy)
   	{
   	    LabelMaxEnergy.text = energy;
   	}

    public void setFormation (string formation)
   	{
   	    LabelFormation.text = formation;
   	}
   	
    public void showTxt(bool isShow)
   	{
        // true puts rooPos at its local origin. false parks it at y = 3000 without deactivating
        // it, so its labels stay active and keep the values set through the setters.
        if (isShow)
        {
            rooPos.transform.localPosition = Vector3.zero;
        }
        else
        {
            rooPos.transform.localPosition = new Vector3(0f, 3000f, 0f);
        }
   		 
   	}

}
