/*
 * Shows a modal message box with a title, body text and up to three buttons. Registering a button
 * stores its callback, writes its label and moves it to local z 0. Completing a close moves all
 * three buttons back to z 30000, so only buttons registered since the last close sit at z 0. open
 * pushes the root panel onto UIPopManager and onCloseComplete pops it. Each click is ignored
 * unless the box is open, and otherwise runs its callback and then closes the box.
 */
using UnityEngine;
using ui;

public class UIGeneralMsgBox : UIComponent
{
    private int index;

    public GameObject stringDesc;
    public GameObject stringName;

    public GameObject buttonCenter;
    public GameObject buttonRight;
    public GameObject buttonLeft;

    protected OnEvent buttonLeftClick;
    protected OnEvent buttonRightClick;
    protected OnEvent buttonCenterClick;

    public UIPanel root;

    void closeWindows()
    {
        close();
    }

    public override void open()
    {
        ui.UIPopManager.getInstence().pushWindows(root);
        // The box is placed at local z -3000 before the base open runs.
        transform.localPosition = new Vector3(0, 0, -3000);
        base.open();
    }
    public override void onOpenComplete()
    {
        base.onOpenComplete();
    }


    public override void onCloseComplete()
    {
        ui.UIPopManager.getInstence().popWindows(root);
        // All three buttons are moved to z 30000 here, so each showing of the box needs its
        // buttons registered again.
        buttonCenter.transform.localPosition = new Vector3(buttonCenter.transform.localPosition.x, buttonCenter.transform.localPosition.y, 30000);
        buttonRight.transform.localPosition = new Vector3(buttonRight.transform.localPosition.x, buttonRight.transform.localPosition.y, 30000);
        buttonLeft.transform.localPosition = new Vector3(buttonLeft.transform.localPosition.x, buttonLeft.transform.localPosition.y, 30000);
        base.onCloseComplete();
    }

    private void onRightButtonClick()
    {
        // Once the box is no longer open, clicks return early, so a second click cannot run the
        // callback twice.
        if (!isOpenedUI())
        {
            return;
        }
		UIButtonTools.onButtonClick();
        if (null != buttonRightClick)
        {
            buttonRightClick(null);
        }
        // Closing comes after the callback, so the callback runs while the box still counts as
        // open.
        closeWindows();
    }

    private void onLeftButtonClick()
    {
        if (!isOpenedUI())
        {
            return;
        }
		UIButtonTools.onButtonClick();
        if (null != buttonLeftClick)
        {
            buttonLeftClick(null);
        }
        closeWindows();

    }
    private void onCenterButtonClick()
    {
        if (!isOpenedUI())
        {
            return;
        }
		UIButtonTools.onButtonClick();
        if (null != buttonCenterClick)
        {
            buttonCenterClick(null);
        }
        closeWindows();
    }

    public void registLeftButtonClick(string labelName, OnEvent onClick)
    {
        buttonLeftClick = onClick;
        registrButtonClick(buttonLeft, labelName);

    }
    public void registRightButtonClick(string labelName, OnEvent onClick)
    {
        buttonRightClick = onClick;
        registrButtonClick(buttonRight, labelName);

    }
    public void registCenterButtonClick(string labelName, OnEvent onClick)
    {
        buttonCenterClick = onClick;

        registrButtonClick(buttonCenter, labelName);

    }
    protected void registrButtonClick(GameObject button,string labelName)
    {
        button.transform.localPosition = new Vector3(button.transform.localPosition.x, button.transform.localPosition.y, 0);
        // The label is read from the button object itself, so each button needs a UILabel on the
        // same GameObject.
        UILabel label = button.GetComponent<UILabel>();
        label.text = labelName;
    }

    public void setTitle(string titleName)
    {
        // The title object is activated only when inactive; its text is then replaced on every
        // call.
        if (!stringName.active)
        {
            stringName.SetActive(true);
        }
        UILabel label = stringName.GetComponent<UILabel>();
        label.text = titleName;

    }
    public void setTxt(string txt)
    {
        if (!stringDesc.active)
        {
            stringDesc.SetActive(true);
        }

        UILabel label = stringDesc.GetComponent<UILabel>();
        label.text = txt;


    }

}
