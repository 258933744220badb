/*
 * Account registration pop-up holding name, password, repeated password and email inputs. It reads
 * none of the inputs itself: every handler is called with null, so any entered values have to come
 * from the public input fields. root is pushed in open and popped when closing completes.
 */
using UnityEngine;
using ui;
using utils;

public class PopLoginRegisterMenu : UIComponent
{
    protected OnEvent buttonCloseClick;
    protected OnEvent buttonConfirmClick;
    protected OnEvent buttonCheckRegisterClick;
    protected OnEvent buttonCheckPswRegisterClick;
    protected OnEvent buttonCheckPswReRegisterClick;
    public UIPanel root;
    public UIInput InputName;
    public UIInput InputPsw;
    public UIInput InputPswRe;
    public UIInput InputEmail;
  
    public override void open()
    {
        ui.UIPopManager.getInstence().pushWindows(root);
        base.open();
    }

    public override void onOpenComplete()
    {
        base.onOpenComplete();
    }

    public override void onCloseComplete()
    {
        ui.UIPopManager.getInstence().popWindows(root);
        base.onCloseComplete();
    }

    public void registerConfirmClick(OnEvent buttonConfirmClick)
    {
        this.buttonConfirmClick = buttonConfirmClick;
    }

    public void registerCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }

    public void registerCheckRegClick(OnEvent buttonCheckRegisterClick)
    {
        this.buttonCheckRegisterClick = buttonCheckRegisterClick;
    }
    public void registerCheckPswRegClick(OnEvent buttonCheckPswRegisterClick)
    {
        this.buttonCheckPswRegisterClick = buttonCheckPswRegisterClick;
    }
    public void registerCheckPswReRegClick(OnEvent buttonCheckPswReRegisterClick)
    {
        this.buttonCheckPswReRegisterClick = buttonCheckPswReRegisterClick;
    }

    /// <summary>
    /// The three check methods are public, play no sound and do not check isOpenedUI. Each calls
    /// its handler only if one is registered.
    /// </summary>
    public void onCheckPswRegister()
    {
        if (buttonCheckPswRegisterClick != null)
        {
            buttonCheckPswRegisterClick(null);
        }
        Debug.Log("onCheckPswRegister");
    }
    public void onCheckPswReRegister()
    {
        if (buttonCheckPswReRegisterClick != null)
        {
            buttonCheckPswReRegisterClick(null);
        }
        Debug.Log("onCheckPswReRegister");
    }

    public void onCheckRegister()
    {
        if (buttonCheckRegisterClick != null)
        {
            buttonCheckRegisterClick(null);
        }
        Debug.Log("onCheckRegister");
    }

    /// <summary>
    /// Confirm ignores its argument and always passes null; confirm plays the click sound and close
    /// plays the cancel sound.
    /// </summary>
    private void onConfirmClick(object arg)
    {
        UIButtonTools.onButtonClick();
        if (buttonConfirmClick != null)
        {
            buttonConfirmClick(null);
        }
        Debug.Log("onConfirmClick");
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
}
