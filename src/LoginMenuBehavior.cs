/*
 * Runs the login screen and keeps a local list of saved accounts. Start shows only the SDK login
 * panel and binds the component to ClientNotifier, and OnDestroy unbinds it; the Observer-marked
 * methods handle the notify types they name. GuiLoginButtonClick, reached by button or the Enter
 * keys, either starts the SDK login or sends a server login with the session ID and token. Account
 * history lives in the persisted file "userList" as comma-separated "name|password" entries, and
 * "defaultUser" holds the zero-based index of the selected one. After a gamer login, LoadScene
 * restores the tutorial record and loads the arena or farm scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using COTK;
using COTK.Game;

using ui;

using COTK.Models;
using COTK.Controllers;
using COTK.Helpers;
using OBRONEX.BundleManager;

using model;
using utils;
using OBRONEX.IntroSystem;

using CYMEZO.Scene;
using CYMEZO.UIData;
using DrasaNia.Framework;

public class LoginMenuBehavior : MonoBehaviour {

    //
    //登录界面object组.
    public GameObject  IdTextField;
    /// <summary>
    /// The ID and code field objects are never read directly; every read and write goes through the
    /// UIInput component on their parent.
    /// </summary>
    public GameObject CodeTextField;
    public GameObject loginUI;
    public GameObject UserNameRoot;
    public GameObject PSWRoot;
    public GameObject RegRoot;
    public GameObject RetrunPswRoot;
    /// <summary>
    /// Start leaves only SDKloginRoot visible, and RegistDone leaves only loginRoot visible.
    /// </summary>
    public GameObject     loginRoot;
    public GameObject  SDKloginRoot;
    public GameObject FastloginRoot;

	/// <summary>
	/// Destroyed in LoadScene once the gamer login event arrives.
	/// </summary>
	public GameObject flagToDestory;

    /// <summary>
    /// Filled from VarHolder in GuiLoginButtonClick rather than from the text fields; registDone
    /// writes _username into "fastLogin".
    /// </summary>
    private string _username = "";
    private string _password = "";

    public PopLoginRegisterMenu registerMenu;

    //历史登录账户列表
    public UIPopupList userList;
    /// <summary>
    /// Zero-based index into the "userList" entries, written to "defaultUser" whenever it changes.
    /// </summary>
    private int userNameID;

    //是否游客
    private Boolean isFastLogin = false;

    private void Update()
    {
        // While a request is pending, the keys are ignored so Enter cannot send a second login.
        if (WaitingManager.getInstance().isWaiting()) return;
        
        if (Input.GetKeyDown(KeyCode.Return))
        {
            GuiLoginButtonClick();
        }
        else if (Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            GuiLoginButtonClick();
        }
        else if (Input.GetKeyDown(KeyCode.Tab))
        {

        }

    }
	// Use this for initialization
	void Start () {

        //开启AP监听
        AssetBundleLoader.getInstance();
        //初始化全局变量
        UIManager.getInstance();

        COTK.ClientNotifier.Instance().Bind(this);

        loginRoot.SetActive(false);
        SDKloginRoot.SetActive(true);
        FastloginRoot.SetActive(false);
	}

    //初始化UserList的值
    private void initUserList()
    {
        //读取userList.txt
        string list = PersistFileUtils.loadFile("userList");
        if (list != null && !list.Equals(string.Empty))
        {
            string[] models = list.Split(',');
            string userDefault = PersistFileUtils.loadFile("defaultUser");
            int defaultID = 0;

            if(!string.IsNullOrEmpty(userDefault))
                defaultID = int.Parse(userDefault);
            
            // Clamps a stale index into range: with 3 saved entries, a stored 5 becomes 2 and a
            // stored -1 becomes 0.
            userNameID = Mathf.Clamp(defaultID, 0, models.Length - 1);
            if (userNameID >= models.Length) return;
            // The first part is the account name; the second part is the text saveUserInfo stored,
            // which is an MD5 text when it comes from RegistDone.
            string[] user = models[userNameID].Split('|');
            CodeTextField.transform.parent.GetComponent<UIInput>().value = user[1];
            IdTextField.transform.parent.GetComponent<UIInput>().value = user[0];

        }
    }

    //点击了按钮，显示列表
    private void onHistoryClick()
    {
        string list = PersistFileUtils.loadFile("userList");
        if (list != null && !list.Equals(string.Empty))
        {
            string[] models = list.Split(',');
            if (models.Length > 0)
            {
                //创建子菜单，展示
                Dictionary<string, string> btnList = new Dictionary<string, string>();

                for (int i = 0; i < models.Length; i++)
                {
                    string[] user = models[i].Split('|');
                    // Keys are one-based index strings ("1", "2", ...), which onUserNameSelected
                    // turns back into an index by subtracting one.
                    btnList.Add((i+1)+""+string.Empty, user[0]);
                }
                
                List<object> args = new List<object>();
				// The popup receives its arguments by position: selection callback, a null slot,
				// then the key-to-name map.
				args.Add(new OnEvent(onUserNameSelected));
				args.Add(null);
                args.Add(btnList);

                MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopMainGeneralListControl", args, false, false);
            }
        }
    }

    //选中了userName
    public void onUserNameSelected(object arg)
    {
        // arg is the one-based key from the history popup, so "3" selects entry index 2; a
        // non-numeric string makes int.Parse throw.
        int newSelect = int.Parse((string)arg);

        userNameID = newSelect - 1;
        // The index is saved before the list is checked, so an out-of-range choice is still stored
        // while the fields stay unchanged.
        PersistFileUtils.writeFile("defaultUser", userNameID.ToString());

        //刷新TextField信息
        //读取userList.txt
        string list = PersistFileUtils.loadFile("userList");
        if (list != null && !list.Equals(string.Empty))
        {
            string[] models = list.Split(',');
            if (userNameID >= models.Length) return;
            string[] user = models[userNameID].Split('|');

            CodeTextField.transform.parent.GetComponent<UIInput>().value = user[1];
            IdTextField.transform.parent.GetComponent<UIInput>().value = user[0];
        }
    }

    //保存User信息到Files
    private void saveUserInfo(string userN, string psw)
    {
        // If a "fastLogin" file exists at all, even an empty one, nothing is added to the history.
        string qq = PersistFileUtils.loadFile("fastLogin");
        if (qq != null) return;
        string list = PersistFileUtils.loadFile("userList");

        Boolean haveIt = false;

        List<string> groups = new List<string>();

        int foundID = 0;

        if (list != null && !list.Equals(string.Empty))
        {
            string[] models = list.Split(',');

            for (int i = 0; i < models.Length; i++)
            {
                string[] user = models[i].Split('|');
                // Exact, case-sensitive name match; only the first matching entry is updated.
                if (user[0].Equals(userN))
                {
                    haveIt = true;
                    foundID = i;
                    // The password is replaced in place, so the entry keeps its position and
                    // foundID stays valid.
                    models[i] = user[0] + "|" + psw;
                    break;
                }
            }

            for (int i = 0; i < models.Length; i++)
            {
                groups.Add(models[i]);
            }
        }

        //重新拼接user.txt
        if (!haveIt)
        {
            // A new account is appended, so its index is the old count: with two saved entries it
            // gets index 2.
            foundID = groups.Count;
            groups.Add(userN + "|" + psw);
        }

        // Joins the entries with commas, e.g. ["a|x", "b|y"] becomes "a|x,b|y".
        string last = string.Empty;
        for (int i = 0; i < groups.Count; i++)
        {
            if (i == 0)
            {
                last += groups[i];
            }
            else
            {
                last = last + "," + groups[i];
            }
        }

        userNameID = foundID;
        PersistFileUtils.writeFile("defaultUser", userNameID.ToString());
        PersistFileUtils.writeFile("userList", last);
    }

    private  void OnDestroy()
    {
        COTK.ClientNotifier.Instance().Unbind(this);
    }

    public void IDButtonClick()
    {
    }

    public void CodeButtonClick()
    {

        GameObject btn = GameObject.Find("CodeButton");
    }

     public void GuiReturnPsw()
    {
        string user = getUserName();

        // An invalid name stops here, before any request is sent.
        if (!TextUtil.checkUserNameValid(user, true))
        {
            //Invalid username, return
            return;
        }

        //发送消息GmReteriveReturnPasswordParam
        DataSender.ReturnPassword(user);

    }

    public void GuiRegisterButtonClick()
    {
        UIButtonTools.onButtonClick();

        List<object> args = new List<object>();
        // The register popup takes the menu first and the completion callback second.
        args.Add(registerMenu);
        args.Add(new OnEvent(RegistDone));

        MainUIManager.getInstence().createPopWindows("prefabs/menuControl/UILoginRegisterMenuControl", args, false, false);

    }

    public void GuiRegisterFastButtonClick()
    {
        string q = PersistFileUtils.loadFile("fastLogin");
        UIButtonTools.onButtonClick();
        // The guest registration popup opens only when "fastLogin" exists, and its content is
        // passed as a third argument.
        if (q != null)
        {
            List<object> args = new List<object>();
            args.Add(registerMenu);
            args.Add(new OnEvent(RegistDone));
            args.Add(q);


            MainUIManager.getInstence().createPopWindows("prefabs/menuControl/UILoginRegisterMenuControl", args, false, false);

        }
    }

    /// <summary>
    /// Handles the RegistSuccess notification. It is separate from the RegistDone popup callback
    /// below, and it acts only when isFastLogin is set.
    /// </summary>
    [Observer(NotifyType.RegistSuccess)]
    public void registDone(GameEvent evt)
    {
        if (isFastLogin)
        {
            GuiLoginButtonClick();

            PersistFileUtils.writeFile("fastLogin", _username);
        }
    }

    //注册成功回调
    private void RegistDone(object arg)
    {
        if (arg == null) return;

        // Expects a List with the name at index 0 and the plain password at index 1; any other
        // shape makes the casts throw.
        List<object> infos = (List<object>)arg;

        string userN = (string)infos[0];
        string psw = (string)infos[1];
        // The password is hashed before it is stored, so the history never holds the typed text.
        psw = EncryptHelper.MD5Text(psw, true); 

        //注册成功
        //1.如果是游客注册删除fastLogin工具
        PersistFileUtils.deleteFile("fastLogin");

        //2.打开登录页面,传入账号密码
        loginRoot.SetActive(true);
        // Only the account login panel stays visible after registration.
        SDKloginRoot.SetActive(false);
        FastloginRoot.SetActive(false);

        // Runs after "fastLogin" is deleted, so the early return in saveUserInfo does not skip
        // this save.
        saveUserInfo(userN, psw);
        string list = PersistFileUtils.loadFile("userList");
        if (list != null && !list.Equals(string.Empty))
        {
            string[] models = list.Split(',');
            // Passes the entry count as a one-based key, which selects the last entry, where a
            // newly added account is appended.
            this.onUserNameSelected(models.Length+"");
        }

        //3.弹出注册成功的提示
        MessageBoxManager.getInstance().Choose(
            TxtConstants.TXT_CONFIRM, 
            TxtConstants.TXT_REG_SUCCESS, 
            TxtConstants.TXT_CONFIRM,
            string.Empty, 
            null, 
            null, 
            null, 
            1,
            null,
            null);
            
    }

    //获得输入框中的账户
    private string getUserName()
    {
        string username = "";
        // Strips the literal "&#xD;" text (a carriage-return character reference) that the input
        // value can contain.
        username = IdTextField.transform.parent.GetComponent<UIInput>().value.Replace("&#xD;", string.Empty);
        return username;
    }
    //获得输入框中的密码
    private string getPsw()
    {
        string psw = "";
        // Strips the same "&#xD;" text as getUserName.
        psw = CodeTextField.transform.parent.GetComponent<UIInput>().value.Replace("&#xD;", string.Empty);
        return psw;
    }
    //使用游客身份登录
    public void GuiFastLoginButtonClick()
    {
    }

    //弹出确认框
    public void confirmFast(object[] args)
    {
    }

    public void GuiLoginButtonClick()
    {
        // Without a logged-in session, this call starts the SDK login and sends nothing to the
        // game server.
        if (!VarHolder.Logined)
        {
			CYMEZO.Utils.GameIniter.Login();
            return;
        }

        isFastLogin = false;
        UIButtonTools.onButtonClick();
        // The waiting state also makes Update ignore the Enter keys until it is cleared.
        WaitingManager.getInstance().UIWaiting(true);

        _username = VarHolder.UserID;
        _password = VarHolder.UserToken;
        string serverIP = "";
        string serverID = "";
        int serverNum = 0;

        // Resolves the address and number of the server chosen in LocalCache.serverID from the
        // configured server list.
        model.GameManager.getInstance().getConfig().GetServerList().GetServer(LocalCache.serverID, out serverIP, out serverNum, out serverID);

        string sdk = VarHolder.SDK;
		// When no SDK name is set, a default is used and written back so later logins see it.
		if (string.IsNullOrEmpty(sdk))
		{
			sdk = "Chameleon";
			VarHolder.SDK = sdk;
		}
		else
		{
			Debug.Log ("SDK Setted...: " + sdk);
        }

        //第一次重新加载
        AppDelegate.RestoreSignal();

        Debug.Log("send login data: " + sdk);
        Debug.Log("reenter : " + _username);

        DataSender.Login(serverIP, serverNum, _username, _password, sdk);
    }

    public void GuiLoginServerButtonClick()
    {
    }

    //创建新角色
    [Observer(NotifyType.GamerCreate)]
    public void CreateGamer(GameEvent evt)
    {
        // Arguments are positional: gamer ID, name, force type; "as string" yields null for
        // non-string values.
        string gamerID = evt.getArgs()[0] as string;
        string name = evt.getArgs()[1] as string;
        string forceType = evt.getArgs()[2] as string;

        Debug.Log("create user: "+gamerID+" "+forceType);

        DataSender.Create(gamerID, name, forceType);
    }
    [Observer(NotifyType.GamerLogin)]
    public void LoadScene(GameEvent evt)
    {
        // Seeds the intro manager with the step the server reports for this gamer.
        GameManager.getInstance().introductionManager.mainStep = LocalCache.Gamer.tutorialStep;
        GameManager.getInstance().introductionManager.IsEnable = true;

        string username = LocalCache.Gamer.Name;

        IntroAssistant assistant = ProtobufHelper.loadFrom<IntroAssistant>(LocalCache.Gamer.GamerID + PathConstants.INTROASSIST_PATH);
        // With no saved record for this gamer, a new one is started with step 0 marked as passed.
        if (assistant == null)
        {
            assistant = new IntroAssistant();
            assistant.stepsPassed.Add(0);
        }

        GameManager.getInstance().introductionManager.SetIntroRecord(assistant);
        // Saves intro progress to a path keyed by the gamer ID; null records are ignored.
        GameManager.getInstance().introductionManager.introSaver = (IntroAssistant obj) =>
        {
            if (obj != null)
            {
                ProtobufHelper.Save(obj, LocalCache.Gamer.GamerID + PathConstants.INTROASSIST_PATH);
            }
        };



        ClientNotifier.Instance().Bind(GlobalEventListener.GetInstance());


        Debug.Log("tutorial step: "+LocalCache.Gamer.tutorialStep);


		Destroy (flagToDestory);

        // The scene loading below runs only when UpdateIntro("onLogin") returns false.
        if (!GameManager.getInstance().introductionManager.UpdateIntro("onLogin"))
        {
            Debug.Log("user login");

            try
            {
                // check if is in pvs (player v.s. CPU)
                BattleData data = null;
                if (BattleDataHelper.HasArchive(data))
                {
                    data = BattleDataHelper.Load(data);
                    // An archived battle is resumed only if it belongs to the current gamer; then
                    // the arena loads and the farm is skipped.
                    if (data != null && data.playerID == LocalCache.Gamer.GamerID)
                    {
                        LocalCache.battleData = data;

                        SceneManager.getInstence().loadScene(SceneType.ARENA);

                        return;
                    }
                }
            }
            catch (Exception e)
            {
                // Any error while reading the archive is logged, and the farm scene loads instead.
                Debug.LogException(e);
            }
            // main scene
            SceneManager.getInstence().loadScene(SceneType.FARM);
        }
        
    }

    [Observer(NotifyType.RefreshOnlineRewardTime)]
    public void RefreshOnlineRewardTime(GameEvent evt)
    {
        // Argument 0 must be a boxed int, or the cast throws.
        int seconds = (int)evt.getArgs()[0];

        // The next reward time is the server time plus the given seconds, e.g. 90 gives server
        // time + 1.5 minutes.
        DateTime refreshTime = LocalCache.Server.ServerTime.AddSeconds(seconds);
        UIDataManager.getInstance().setNextOnlineReward(refreshTime);
    }

    public void GuiTeachButtonClick()
    {
    }

    public void RegisterButtonClick()
    {
        print("Register");
    }

    public void setTips(string tips)
    {
        // Both methods ignore their argument: setTips puts loginUI at the origin, and setLoading
        // puts it 200 units up.
        loginUI.transform.localPosition = new Vector3(0, 0, 0);
    }

    public void setLoading(Boolean loading)
    {
        loginUI.transform.localPosition = new Vector3(0, 200, 0);
    }
}
