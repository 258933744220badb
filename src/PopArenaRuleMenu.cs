/*
 * Shows the arena rules popup with name and description labels, joining the popup stack on open
 * and leaving it when closing completes. Close forwards to its callback only while isOpenedUI() is
 * true.
 */
using UnityEngine;
using ui;

public class PopArenaRuleMenu : UIComponent
{

    protected OnEvent buttonCloseClick;
    public UIPanel root;
    public UIPanel listPanel;
    public UILabel LabelName;
    public UILabel LabelDesc;

    public override void open()
    {

        UIPopManager.getInstence().pushWindows(root);
        // The depth is read after the push, so the list panel draws one level above whatever depth
        // root has at that point.
        listPanel.depth = root.depth + 1;
        base.open();
    }

    public override void onOpenComplete()
    {
        base.onOpenComplete();
    }

    public override void onCloseComplete()
    {
        UIPopManager.getInstence().popWindows(root);
        base.onCloseComplete();

    }


    public void registCloseClick(OnEvent buttonCloseClick)
    {
        this.buttonCloseClick = buttonCloseClick;
    }

    private void onCloseClick()
    {
        if (!isOpenedUI())
        {
            return;
        }
        UIButtonTools.onButtonCancel();
        if (buttonCloseClick != null) { buttonCloseClick(null); }
        Debug.Log("onCloseClick");

    }

    public void setDesc(string desc) {
        LabelDesc.text = desc;
    }

    public void setName(string name) {
        LabelName.text = name;
    }





}
