/*
 * Player profile popup with nickname, level, experience, ID and power labels, an icon slot, and
 * nickname and close buttons. open pushes root on the pop-window manager and onCloseComplete pops
 * it. Both handlers drop clicks while isOpenedUI is false and pass null to their registered
 * callback.
 */
using UnityEngine;

public class PopMainPlayerInfoMenu : UIComponent
{
    protected OnEvent buttonCloseClick;
    protected OnEvent buttonNickNameClick;

    public UIPanel root;
    public UILabel LabelNickName;
    public UILabel LabelLv;
    public UILabel LabelExp;
    public UILabel LabelID;
    public UILabel LabelPower;
    public GameObject IconPos;

	public override void  open ()
	{
		ui.UIPopManager.getInstence().pushWindows(root);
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


    public void registerNickNameClick(OnEvent buttonNickNameClick)
	{
		this.buttonNickNameClick = buttonNickNameClick;
	}
	public void registerCloseClick(OnEvent buttonCloseClick)	
	{
		this.buttonCloseClick = buttonCloseClick;
	}

    private void onNickNameClick(object arg) {
        
        if (!isOpenedUI())
            return;
        UIButtonTools.onButtonClick();
		if(buttonNickNameClick != null)
		{
			buttonNickNameClick(null);
		}
		Debug.Log("onNickNameClick");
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

    public void setNickName(string name)
    {
        LabelNickName.text = name;
    }
    public void setLV(string lv)
    {
        LabelLv.text = lv;
    }
    public void setExp(string exp)
    {
        LabelExp.text = exp;
    }
    public void setID(string ID)
    {
        LabelID.text = ID;
    }
    public void setPower(string power)
    {
        LabelPower.text = power;
    }
    /// <summary>
    /// Takes ownership of the given icon. IconPos's first child is destroyed, and because Unity
    /// destroys objects at the end of the frame, DetachChildren removes it, along with any other
    /// children, from IconPos at once. The new icon is then parented at the origin with unit scale,
    /// and it is the object destroyed on the next call.
    /// </summary>
    public void setIcon(GameObject icon)
    {
        if (IconPos.transform.childCount > 0)
        {
            Destroy(IconPos.transform.GetChild(0).gameObject); 
        }
        IconPos.transform.DetachChildren();
        icon.transform.parent = IconPos.transform;
        icon.transform.localPosition = Vector3.zero;
        icon.transform.localScale = new Vector3(1, 1, 1);
    }
   
}
