/*
 * Drives a registration form that is already in the scene: open receives the menu component,
 * activates it and wires its buttons instead of loading a prefab. Each input field has a check
 * handler that sets a status sprite and a message on the field's UIRefrence, and initData runs all
 * three once to reset them. Confirm validates the name, the password and the repeated password,
 * then looks up the current server's address and sends either a normal or a fast-user
 * registration. The RegistSuccess observer hands the name and password to the caller, clears the
 * fields and closes. destory unbinds from the notifier and only hides the menu.
 */
using UnityEngine;
using System.Collections.Generic;

using utils;
using model;
using ui;
using CYMEZO.Game;
using COTK;
using COTK.Controllers;


namespace view.ui
{
public class PopLoginRegisterManager : PopManager
{
	protected const string UI_PREFAB = "PopLoginRegisterMenu";
	
    protected PopLoginRegisterMenu menu;
    protected GameObject window;
	
	protected OnEvent setCallBack;

    private List<CYMEZO.Utils.GameServerStatus> ServerNames;
    private int LastServerIdx = -1;

    private string userFastName = string.Empty;
    
    /// <summary>
    /// Time.time of the last periodic Submit in Update.
    /// </summary>
    private float lastTime;

    private OnEvent onRegistDone;
	
	public PopLoginRegisterManager()
	{}
	
    private void onOpenCompleted(GameObject go)
    {
    }

    void Update()
    {
        // The strict comparison spaces submits by more than one second: after a submit at 2.0, the
        // next comes on the first frame past 3.0.
        if (menu != null && Time.time - lastTime > 1f)
        {
            lastTime = Time.time;
            menu.InputName.Submit();
            menu.InputPsw.Submit();
            menu.InputPswRe.Submit();
        }
    }

	private void onInstantiated(GameObject window)
    {
        this.window = window;
        if (this.window != null)
        {
            // Bound as soon as the window exists so that the RegistSuccess observer can fire;
            // destory unbinds.
            ClientNotifier.Instance().Bind<PopLoginRegisterManager>(this);

            menu = this.window.GetComponent<PopLoginRegisterMenu>();
            //! Register event
            menu.registerConfirmClick(onSetClick);
            menu.registerCloseClick(close);
            menu.registerCheckRegClick(onCheckNameRegClick);
            menu.registerCheckPswRegClick(onCheckPswRegClick);
            menu.registerCheckPswReRegClick(onCheckPswReRegClick);
            initData();
        }
    }

    private void onCheckNameRegClick(object arg)
    {
        string newName = menu.InputName.value;
        // Three states: a non-empty invalid name shows the error text with the "close" sprite, a
        // valid one shows "ok" with no text, and an empty field clears both.
        if (newName != string.Empty && !TextUtil.checkUserNameValid(newName, false))
        {
            UIRefrence refIcon = menu.InputName.GetComponent<UIRefrence>();
            refIcon.objs[1].GetComponent<UILabel>().text = TxtConstants.TXT_REG_INVALIDUSERNAME;
            refIcon.objs[0].GetComponent<UISprite>().spriteName = "close";
        }
        else if (newName != string.Empty && TextUtil.checkUserNameValid(newName, false))
        {
            UIRefrence refIcon = menu.InputName.GetComponent<UIRefrence>();
            refIcon.objs[1].GetComponent<UILabel>().text = string.Empty;
            refIcon.objs[0].GetComponent<UISprite>().spriteName = "ok";
        }
        else
        {
            UIRefrence refIcon = menu.InputName.GetComponent<UIRefrence>();
            refIcon.objs[1].GetComponent<UILabel>().text = string.Empty;
            refIcon.objs[0].GetComponent<UISprite>().spriteName = string.Empty;
        }
    }

    private void onCheckPswRegClick(object arg)
    {
        string newName = menu.InputPsw.value;
        // Same three states as the name check, using the password validator and its own error
        // text.
        if (newName != string.Empty && !TextUtil.checkUserPswValid(newName, false))
        {
            UIRefrence refIcon = menu.InputPsw.GetComponent<UIRefrence>();
            refIcon.objs[1].GetComponent<UILabel>().text = TxtConstants.TXT_REG_INVALIDPSW;
            refIcon.objs[0].GetComponent<UISprite>().spriteName = "close";
        }
        else if (newName != string.Empty && TextUtil.checkUserPswValid(newName, false))
        {
            UIRefrence refIcon = menu.InputPsw.GetComponent<UIRefrence>();
            refIcon.objs[1].GetComponent<UILabel>().text = string.Empty;
            refIcon.objs[0].GetComponent<UISprite>().spriteName = "ok";
        }
        else
        {
            UIRefrence refIcon = menu.InputPsw.GetComponent<UIRefrence>();
            refIcon.objs[1].GetComponent<UILabel>().text = string.Empty;
            refIcon.objs[0].GetComponent<UISprite>().spriteName = string.Empty;
        }
    }

    private void onCheckPswReRegClick(object arg)
    {
        string psw = menu.InputPsw.value;
        string pswRe = menu.InputPswRe.value;
        // Checks only equality with the password field, not validity: a match shows "ok", a
        // mismatch shows "close" and an empty field clears the sprite. No message label is set
        // here.
        if (pswRe != string.Empty && pswRe.Equals(psw))
        {
            UIRefrence refIcon = menu.InputPswRe.GetComponent<UIRefrence>();
            refIcon.objs[0].GetComponent<UISprite>().spriteName = "ok";
        }
        else if (pswRe != string.Empty)
        {
            UIRefrence refIcon = menu.InputPswRe.GetComponent<UIRefrence>();
            refIcon.objs[0].GetComponent<UISprite>().spriteName = "close";
        }
        else
        {
            UIRefrence refIcon = menu.InputPswRe.GetComponent<UIRefrence>();
            refIcon.objs[0].GetComponent<UISprite>().spriteName = string.Empty;
        }
    }
    
    private void onSetClick(System.Object arg)
    {
        string newName = menu.InputName.value;
        // The validators are called with true here, unlike the false used by the per-field checks.
        if (!TextUtil.checkUserNameValid(newName, true))
        {
            return;
        }
        string psw = menu.InputPsw.value;
        if (!TextUtil.checkUserPswValid(psw, true))
        {
            return;
        }
        string pswRe = menu.InputPswRe.value;
        // Only the mismatch case shows a message box from this method; an invalid name or password
        // just returns.
        if (!psw.Equals(pswRe))
        {
            MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, TxtConstants.TXT_REG_NOTSAMEPSW, TxtConstants.TXT_YES, TxtConstants.TXT_NO, null, null, null, 1, null, null);
            return;
        }
        string ip = string.Empty;
        int port = 0;
        string reservedPara = string.Empty;
        // Resolves ip and port for LocalCache.serverID before starting the waiting indicator and
        // sending.
        GameManager.getInstance().getConfig().GetServerList().GetServer(LocalCache.serverID, out ip, out port, out reservedPara);
        WaitingManager.getInstance().StartConnecting();
        // An empty userFastName selects normal registration; a name passed as the third open
        // argument makes this a fast-user registration.
        if (userFastName.Equals(string.Empty))
        {
            DataSender.RegisteNewUser(ip, port, newName, psw);
        }
        else
        {
            DataSender.RegisteFastNewUser(ip, port, newName, psw, userFastName);
        }
    }

    private void initData()
    {
        if (menu != null)
        {
            onCheckNameRegClick(null);
            onCheckPswRegClick(null);
            onCheckPswReRegClick(null);
        }
    }

    public override void open(object arg)
    {
        if (arg != null)
        {
            // content[0] is the menu and content[1] the done callback, both read unconditionally;
            // content[2] is optional and checked against Count.
            List<object> content = (List<object>)arg;

            if (content[0] != null)
            {
                menu = (PopLoginRegisterMenu)content[0];
                menu.gameObject.SetActive(true);
                onInstantiated(menu.gameObject);
            }
            if (content[1] != null)
                onRegistDone = (OnEvent)content[1];
            if (content.Count > 2 && content[2] != null)
            {
                userFastName = (string)content[2];
            }
        }
    }

    public override void destory(System.Object arg)
    {
        ClientNotifier.Instance().Unbind<PopLoginRegisterManager>(this);
        if (menu != null)
        {
            menu.gameObject.SetActive(false);
        }
        GameObject.Destroy(gameObject);
    }

    [COTK.Observer(NotifyType.RegistSuccess)]
    public void registDone(GameEvent evt)
    {
        if (onRegistDone != null)
        {
            List<object> content = new List<object>();
            // Name and password are read before the fields are cleared below, so the callback and
            // the statistics call get the submitted values.
            content.Add(menu.InputName.value);
            content.Add(menu.InputPsw.value);
            onRegistDone(content);
        }
        StatisticTools.OnRegistSuccess(menu.InputName.value);
        menu.InputPsw.value = string.Empty;
        menu.InputPswRe.value = string.Empty;
        menu.InputName.value = string.Empty;
        close(null);
    }
}
}
