/*
 * Nickname dialog with an input field and random, confirm and close buttons. open pushes root on
 * the pop-window manager and onCloseComplete pops it. Each handler returns early while isOpenedUI
 * is false, then notifies UIButtonTools and calls its registered callback with null. The callbacks
 * therefore receive no click data, and the entered text is available through the public InputName
 * field.
 */
using UnityEngine;

public class PopMainNickNameMenu : UIComponent
{

    protected OnEvent buttonCloseClick;
    protected OnEvent buttonConfirmClick;
    protected OnEvent buttonRandomClick;    
    
    public UIPanel root;
    public UIInput InputName;

	public override void open(){
		ui.UIPopManager.getInstence().pushWindows(root);
		base.open ();
	}
	public override void onOpenComplete(){
		base.onOpenComplete ();
	}
	public override void onCloseComplete(){
        ui.UIPopManager.getInstence().popWindows(root);
		base.onCloseComplete ();
	}
    public void registerRandomClick(OnEvent buttonRandomClick)
	{
		this.buttonRandomClick = buttonRandomClick;
	}
    public void registerConfirmClick(OnEvent buttonConfirmClick)
	{
		this.buttonConfirmClick = buttonConfirmClick;
	}
    
	public void registerCloseClick(OnEvent buttonCloseClick)	
	{
		this.buttonCloseClick = buttonCloseClick;
	}

    private void onRandomClick(object arg) {
        
        if (!isOpenedUI())
            return;
        UIButtonTools.onButtonClick();

		if(buttonRandomClick != null)
		{
			buttonRandomClick(null);
		}
        Debug.Log("onRandomClick");
	}

    private void onConfirmClick(object arg) {
        
        if (!isOpenedUI())
            return;
        UIButtonTools.onButtonClick();

		if(buttonConfirmClick != null)
		{
			buttonConfirmClick(null);
		}
        Debug.Log("onConfirmClick");
	}

    private void onCloseClick(object arg) {
        
        if (!isOpenedUI())
            return;
        // Close reports a cancel; random and confirm report a click.
        UIButtonTools.onButtonCancel();

		if(buttonCloseClick != null)
		{
			buttonCloseClick(null);
		}
        Debug.Log("onCloseClick");
	}

   
}
