/*
 * Keeps one persistent manager that opens a general message box prefab under an anchor object and
 * shows a level-up banner in front of the UI camera. Choose and OpenMessage store the title, text,
 * style and callbacks in fields and ask UIManager to open the prefab. onInstantiated later reads
 * those fields to fill in and wire up the box. Button handlers close the box, then run the stored
 * callbacks on a later Invoke. OnlyOne is set false when a box or banner opens and true when Over
 * or closeLevelUp runs.
 */
using UnityEngine;
using model;
using ui;

// 对话窗口管理类

public class MessageBoxManager : MonoBehaviour {

	public GameObject MesBox; // 对话窗口 

	// ROOT IN HIERARCHY
	GameObject center;

	// UI camera object used by the level-up banner
	GameObject uicamRoot;

	// Manager单例
	private static MessageBoxManager instance = null;


	protected const string	PREFAB_NAME = "UIGeneralMsgBox";	// prefab名称
	protected const string	ANCHOR = "Anchor center";			// 父物体名称

	private msgBoxDelegate	confirmCB;			// 确认回调函数
	private msgBoxDelegate	cancelCB;			// 取消回调函数
	private msgBoxDelegate	confirmCB2;			// 确认回调函数2
	private msgBoxDelegate	cancelCB2;			// 取消回调函数2

	private object[]		args;				// 参数

	public  GameObject      levelUpObj;
	public  GameObject      levelUpPosition;

	public  GameObject      buttonLevelUpClose;

	private GameObject      levelUpEFX;

	public  bool			OnlyOne;

	public static MessageBoxManager getInstance()
	{
		return instance;
	}
	
	void Awake()
	{
		// A second manager destroys its own GameObject, so the first registered instance stays the
		// one getInstance returns.
		if(instance != null && instance != this)
		{
			DestroyObject(this.gameObject);
		}
		else
		{
			instance = this;
		}
		
		DontDestroyOnLoad(this.gameObject);
	}

protected	UIGeneralMsgBox		menu			= null;				// UIGeneralMsgBox脚本组件
protected	GameObject			window			= null;				// prefab实例
protected	int					type;								// 对话窗口样式
protected	string				title			= string.Empty;		// 对话窗口标题
protected	string				yestext			= string.Empty;		// 对话窗口确认按钮文字
protected	string				notext			= string.Empty;		// 对话窗口取消按钮文字
protected	string				message			= string.Empty;		// 对话窗口显示文字

	//创建对话窗口场景加载回调
	private void onOpenCompleted( GameObject go ){
	}
	/// <summary>
	/// Called by UIManager once the prefab exists; it reads fields set just before openUI, so a
	/// newer Choose call before this runs replaces what is shown.
	/// </summary>
	private void onInstantiated( GameObject window )
	{
		this.window = window;

		if(this.window != null)
		{
			menu = this.window.GetComponent<UIGeneralMsgBox>(); 
			menu.setTitle (title);
			menu.setTxt (message);

			// Type 1 gives one centre Yes button, type -1 (OpenMessage) gives no buttons, and any
			// other value gives Yes on the left and No on the right.
			if(type == 1)
			{
				menu.registCenterButtonClick (TxtConstants.TXT_YES, ChooseYesValueChange);
			}
			else if(type != -1)
			{
				menu.registLeftButtonClick (TxtConstants.TXT_YES, ChooseYesValueChange);
				menu.registRightButtonClick (TxtConstants.TXT_NO, ChooseNoValueChange);
			}
		}
	}

	//外部调用创建对话窗口函数
	public void Choose( string title, 
		                string message,
		                string yestext, 
		                string notext = "", 
		                msgBoxDelegate confirmCB = null,
		                msgBoxDelegate cancelCB = null,
		                object[] args = null,
		                int type = 0,
						msgBoxDelegate confirmCB2 = null,
		                msgBoxDelegate cancelCB2 = null )
	{
		OnlyOne = false;
		// The anchor is found once and cached; if it is missing, nothing is stored and no window
		// opens.
		if ( center == null ) {
			center = GameObject.Find( ANCHOR );
		}
		
		if ( center == null ) {
			return;
		}

		this.confirmCB = confirmCB;
		this.cancelCB = cancelCB;
		this.confirmCB2 = confirmCB2;
		this.cancelCB2 = cancelCB2;
		this.args = args;
		this.type = type;
		this.title = title;
		this.yestext = yestext;
		this.notext = notext;
		this.message = message;

		UIManager.getInstance().openUI( PREFAB_NAME, onOpenCompleted, onInstantiated, center.transform );
	}
	
	//创建发送中对话窗口函数
	public void OpenMessage( string title, string message )
	{
		OnlyOne = false;
		if ( center == null ) {
			center = GameObject.Find( ANCHOR );
		}
		
		if ( center == null ) {
			return;
		}

		// Type -1 leaves the box without buttons, and clearing the callbacks stops ones left from
		// an earlier Choose from firing.
		this.type = -1;
		this.title = title;
		this.yestext = string.Empty;
		this.notext = string.Empty;
		this.message = string.Empty;
		confirmCB = null;
		this.cancelCB = null;
		this.confirmCB2 = null;
		this.cancelCB2 = null;
		this.args = null;
		
		UIManager.getInstance().openUI( PREFAB_NAME, onOpenCompleted, onInstantiated, center.transform );
	}

	//更新文本
	public void updateMessage(string message){
	}

	//升级表现函数
	public void showLevelUpEFX(string levelUp, string phyUp, string levelName, string title, string phyMax){
		OnlyOne = false;
		if ( uicamRoot == null ) {
			uicamRoot = GameObject.FindWithTag( COTK.Game.TagConstants.UICAM_TAG );
		}
		if ( uicamRoot == null ) {
			return;
		}
		
		Camera uicam = uicamRoot.GetComponent<Camera>();
		uicam.depth = 100;
		
		// Lifts the banner by 20 * orthographicSize / 103 above the camera, e.g. size 103 gives 20
		// units and 51.5 gives 10, and puts it 0.5 in front.
		levelUpObj.transform.position = new Vector3(uicamRoot.transform.position.x, uicamRoot.transform.position.y + 20f * uicam.orthographicSize / 103f, uicamRoot.transform.position.z + 0.5f);
		levelUpObj.transform.localScale = new Vector3(1, 1, 1);
		
		GameObject efxObj = Instantiate(Resources.Load("FX/qizhi")) as GameObject;
		
		levelUpEFX = efxObj;
		
		efxObj.transform.parent = levelUpPosition.transform;
		efxObj.transform.localPosition = Vector3.zero;
		efxObj.transform.localScale = new Vector3(10, 10, 10);		
		
	}
	
	public void releaseResCallBack(){
		Resources.UnloadUnusedAssets();
	}

	//销毁窗口
	public void Over(){
		OnlyOne = true;
		if(menu != null)
			menu.close();		
	}

	public void closeLevelUp(){
		OnlyOne = true;
		// The banner is parked far off at z -1000 rather than destroyed, and the camera depth
		// drops back to 80.
		levelUpObj.transform.localPosition = new Vector3(0, 0 , -1000);
		if(levelUpEFX != null){
			GameObject.DestroyImmediate(levelUpEFX);
			levelUpEFX = null;
			releaseResCallBack();
		}
		if(uicamRoot != null){			
			Camera uicam = uicamRoot.GetComponent<Camera>();
			uicam.depth = 80;
		}
	}

	private void Update()
	{
	}

	/// <summary>
	/// True once the last box or banner has been closed.
	/// </summary>
	public bool isOver(){
		return OnlyOne;
	}

	// 确认回调
	public void ChooseYesValueChange( object arg )
	{			
		Over();
		// The zero-delay Invoke runs OnConfirm after this click handler returns; it looks the
		// method up by name, so renaming OnConfirm stops the callbacks.
		Invoke( "OnConfirm", 0.0f );
	}
	/// <summary>
	/// Both confirm callbacks get the same args array stored by Choose.
	/// </summary>
	private void OnConfirm(){
		if( confirmCB != null )
			confirmCB.Invoke( args );
		if( confirmCB2 != null )
			confirmCB2.Invoke( args );
	}


	// 取消回调
	public void ChooseNoValueChange( object arg )
	{
		Over();			
		Invoke( "OnCancel", 0.0f );
	}
	/// <summary>
	/// Both cancel callbacks get the same args array stored by Choose.
	/// </summary>
	private void OnCancel(){
		if( cancelCB != null )
			cancelCB.Invoke( args );
		if( cancelCB2 != null )
			cancelCB2.Invoke( args );
	}
}
