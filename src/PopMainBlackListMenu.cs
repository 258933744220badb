/*
 * Blacklist pop-up with name and description labels. Remove clicks forward their argument and
 * close clicks forward null, both only while the UI is opened. open runs base.open before pushing
 * root onto the pop manager, and root is popped when closing completes.
 */
using UnityEngine;
using ui;

public class PopMainBlackListMenu : UIComponent
{
    protected OnEvent buttonRemoveClick;

    protected OnEvent buttonCloseClick;

    public UIPanel root;

    public UIGrid listRoot;
    public GameObject listItem;
    public UILabel labelName;
    public UILabel labelDesc;

    public override void open()
    {
        base.open();
        ui.UIPopManager.getInstence().pushWindows(root);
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

    public void registCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }

    public void registRemoveClick(OnEvent buttonRemoveClick)
    {
        this.buttonRemoveClick = buttonRemoveClick;
    }

    /// <summary>
    /// The click argument reaches the remove handler unchanged; a click with no handler only plays
    /// the sound and logs.
    /// </summary>
    private void onRemoveClick(object arg)
    {
        if (!isOpenedUI())
        {
            return;
        }
        UIButtonTools.onButtonClick();
        if (buttonRemoveClick != null)
        {
            buttonRemoveClick(arg);
        }
        Debug.Log("onRemoveClick");
    }

    private void onCloseClick()
    {
        if (!isOpenedUI())
        {
            return;
        }
        // Close plays the cancel sound rather than the click sound.
        UIButtonTools.onButtonCancel();
        if (buttonCloseClick != null)
        {
            buttonCloseClick(null);
        }
        Debug.Log("onCloseClick");
    }

    public void setDesc(string desc)
    {
        labelDesc.text = desc;
    }

    public void setName(string name)
    {
        labelName.text = name;
    }
}
