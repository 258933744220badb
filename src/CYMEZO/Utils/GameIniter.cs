/*
 * Drives the login scene's startup. Awake starts the UI manager and waits for it, then checks for
 * asset bundle updates. An update is shown on the updating panel, and its completed progress leads
 * into InitConfiguration; with no update, configuration starts at once; on failure a retry dialog
 * reruns the check. InitConfiguration reloads bundles and sources. The first load also loads the
 * language and intro bundles, and every path then ends in CheckConfigInitOver. That method fills
 * the server list, restores the saved server index and reaches Login through the SDK. Server
 * choices are saved to the DEFAULT_SERVER file as text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using COTK.Controllers;
using COTK.Controllers.IntroImpl;
using COTK.Game;
using COTK.Helpers;
using COTK.Models;
using COTK.Plugin;
using COTK.Utils;
using OBRONEX.BundleManager;
using OBRONEX.IntroSystem;
using CYMEZO.Managers;
using CYMEZO.Models;
using CYMEZO.Utils;
using UnityEngine;
using utils;


namespace CYMEZO.Utils
{
    public class GameIniter : MonoBehaviour
    {
        /// <summary>
        /// Resources path of the updating panel prefab that OpenUpdatePanel instantiates.
        /// </summary>
        protected const string UI_PREFAB = "prefabs/menuRes/updatingPrefab";
        
        public Transform anchor;
        public UIPopupList serverList;

        /// <summary>
        /// Set only by OpenUpdatePanel. UpdateProgress ignores progress while it is null, and the
        /// failure path closes and clears it.
        /// </summary>
        protected UIUpdating menu;
        protected GameObject window;

        public PopLoginServerMenu loginServerMenu;
        public UILabel serverLastName;

        /// <summary>
        /// False until the intro config has loaded once. Later InitConfiguration runs skip the
        /// language and intro loading and only wait for config again.
        /// </summary>
        private bool isLoaded = false;

        public GameObject loginRoot;
        public GameObject SDKloginRoot;
        public GameObject stopServerRoot;
        public GameObject serlistRoot;

        /// <summary>
        /// Rebuilt by each CheckConfigInitOver run, with one entry per server. OnLoginServerClick
        /// bounds the saved index by its count.
        /// </summary>
        List<GameServerStatus> serverStatusList = new List<GameServerStatus>();

        /// <summary>
        /// Name of the file that holds the selected server index as decimal text.
        /// </summary>
        private static readonly string DEFAULT_SERVER = "bin002.dat";
        private static readonly string INTRO_CONFIG = "introconfig";

        /// <summary>
        /// Base address for the update check, a setting (Resources "config/updateurl"); the platform
        /// folder below is appended to it.
        /// </summary>
        static readonly string url = ((TextAsset)Resources.Load("config/updateurl")).text.Trim();
       
        /// <summary>
        /// Platform folder appended to url. For example, a VERSION_CODE of 12 gives "Android12/".
        /// </summary>
        static readonly string platformPath = "Android" + OBRONEX.BundleManager.Version.VERSION_CODE + "/";

	    /// <summary>
	    /// Static, so it outlives this object. After the first CheckConfigInitOver, later runs skip
	    /// SDK init and the SDK update check.
	    /// </summary>
	    public static bool SDKInited = false;

        /// <summary>
        /// Used both as the asset bundle name and as the asset name loaded from that bundle.
        /// </summary>
        static readonly string LANGUAGE = "zh-CN";

        /// <summary>
        /// Same file name as DEFAULT_SERVER, but Login reads and writes it through BundleFileUtils
        /// rather than PersistFileUtils.
        /// </summary>
        public static readonly string LOGIN_RECORD = DEFAULT_SERVER;

        void Awake()
        {
            // The camera tag is set before Initialize runs. The update check waits in a coroutine
            // until the manager reports isLoaded.
            ui.UIManager.CAMERA_TAG = TagConstants.UICAM_TAG;
            ui.UIManager.getInstance().Initialize();
            StartCoroutine(WaitForUIManagerInitOver());
            showStopServerHint(false);
        }

        System.Collections.IEnumerator WaitForUIManagerInitOver()
        {
            // Polls every 0.1 seconds, so CheckUpdate runs only once UI loading is done.
            while (!ui.UIManager.getInstance().isLoaded)
            {
                yield return new WaitForSeconds(0.1f);
            }
            CheckUpdate();
        }

        void showStopServerHint(bool isShow)
        {
            // The stop-server hint and the three login and server-list roots are shown exclusively
            // of each other.
            stopServerRoot.SetActive(isShow);
            loginRoot.SetActive(!isShow);
            SDKloginRoot.SetActive(!isShow);
            serlistRoot.SetActive(!isShow);
        }

        void CheckUpdate()
        {
            // The waiting indicator stays up until CheckUpdateResult stops it.
            WaitingManager.getInstance().UIWaiting(true);
			AssetBundleManager.getInstance().checkUpdate(new UpdatePrograss(UpdateProgress), url + platformPath, new CheckUpdateResult(CheckUpdateResult));
        }

        void InitConfiguration()
        {
            WaitingManager.getInstance().UIWaiting(true);
            VarHolder.Relogin = false;
            // Loaded bundles are cleared and rescanned before sources reload. OnSourceLoadOver
            // continues once the reload finishes.
            AssetBundleLoader.getInstance().UnloadAll(true);
            AssetBundleLoader.getInstance().scanAssetBundle();
			ClientHelper.ReloadSource(OnSourceLoadOver);
        }

        void OnSourceLoadOver()
        {
            if (!isLoaded)
            {
                // First load: init config, load the language bundle, reload LanguageCache, init
                // tips, then load the intro bundle. The nested callbacks enforce this order.
                model.GameManager.getInstance().initConfiguration(false);
                AssetBundleLoader loader = AssetBundleLoader.getInstance();
                ui.UIManager uimgr = ui.UIManager.getInstance();
                AssetBundleManager mgr = AssetBundleManager.getInstance();
                AssetBundleLoader.getInstance().loadAssetBundle(LANGUAGE, (AssetBundle bundle) =>
                {
                    TextAsset txt = bundle.Load(LANGUAGE) as TextAsset;
                    byte[] datas = TextAssetHelper.Object2ByteArray(txt);
                    LanguageCache.Reload(datas);
                    model.TipManager.getInstance().Init();
                    AssetBundleLoader.getInstance().loadAssetBundle(INTRO_CONFIG, onIntroLoaded, false);
                }, false);
            }
            else
            {
                // Already loaded: only wait for config again and rebuild the server list.
                StartCoroutine(CheckConfigInitOver());
            }
        }

        void onIntroLoaded(AssetBundle bundle)
        {
            // Set first, so any later source reload takes the short path in OnSourceLoadOver.
            isLoaded = true;
            var txt = bundle.Load(INTRO_CONFIG) as TextAsset;
            // The bundle is kept across scene switches because the introduction manager is built
            // from it.
            AssetBundleLoader.getInstance().SetDontDestroyOnSceneSwitch(bundle);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(txt.text);
            model.GameManager.getInstance().introductionManager = IntroductionManagerFactory.CreateIntroductionManager(doc, bundle);
            model.GameManager.getInstance().introductionManager.SetTouchController(new DisableTouch(CYMEZO.Managers.CameraManager.GetInstance().PushTouchDisable), new EnableTouch(CYMEZO.Managers.CameraManager.GetInstance().PopTouchDisable));
            doc = null;
            // Each committed guide step is reported through DataSender.SetGuideStep.
            model.GameManager.getInstance().introductionManager.AddCommitStep((int currentStep) =>
            {
                DataSender.SetGuideStep(currentStep);
            });
            // The introduction manager starts disabled here.
            model.GameManager.getInstance().introductionManager.IsEnable = false;
            StartCoroutine(CheckConfigInitOver());
        }

        IEnumerator CheckConfigInitOver()
        {
            // yield return 0 waits one frame per check until the config reports isReady.
            while (!model.GameManager.getInstance().getConfig().isReady)
            {
                yield return 0;
            }
            // Cleared so that repeated runs do not duplicate status entries.
            serverStatusList.Clear();
            for (int i = 0; i < model.GameManager.getInstance().getConfig().GetServerList().Count; i++)
            {
                if (serverList != null)
                {
                    string addr;
                    int port;
                    string serverName;
                    model.GameManager.getInstance().getConfig().GetServerList().GetServer(i, out addr, out port, out serverName);
                    serverList.items.Add(serverName);
                    bool isBusy = model.GameManager.getInstance().getConfig().GetServerList().IsBusy(i);

                    // Status ids are 1-based strings, so server index 0 gets "1".
                    GameServerStatus status = new GameServerStatus(i + 1 + string.Empty, serverName, isBusy);
                    serverStatusList.Add(status);
                }
            }
            // A saved index overrides LocalCache.serverID. int.Parse throws if the file holds
            // non-numeric text.
            string serverID = utils.PersistFileUtils.loadFile(DEFAULT_SERVER);
            if (!string.IsNullOrEmpty(serverID))
            {
                int sID = int.Parse(serverID);
                LocalCache.serverID = sID;
            }

            // Clamped to the list range. For example, a saved 7 with 5 servers selects index 4,
            // and a negative value selects 0.
            int srvID = Mathf.Clamp(LocalCache.serverID, 0, model.GameManager.getInstance().getConfig().GetServerList().Count - 1);
            serverList.value = serverList.items[srvID];
            WaitingManager.getInstance().StopConnecting();
            serverLastName.text = serverList.value;
            StatisticTools.InitStatisticTools();
            if (!SDKInited)
            {
                COTK.Plugin.SDK.InitSDK();
            }

            WaitingManager.getInstance().UIWaiting(true);
            // First run: the SDK update check calls Login. Later runs log in only if
            // ShowLoginWindow is set; otherwise they just stop waiting.
            if (!SDKInited)
            {
                COTK.Plugin.SDK.CheckUpdate(() => 
                {
                    Login();
                });
            }
            else
            {
                if (VarHolder.ShowLoginWindow)
                {
                    Login();
                }
                else
                {
                    WaitingManager.getInstance().StopUIWaiting();
                }
            }

            // Set after both first-run branches, so SDK init and the SDK update check happen once
            // per process.
            SDKInited = true;
        }

        /// <summary>
        /// If ShowLoginWindow is false, login is skipped and UI bundles are preloaded. Otherwise an
        /// empty or missing LOGIN_RECORD means a full SDK login, which writes "1" so that later
        /// runs use token login. Both SDK paths store the returned string in VarHolder.UserToken
        /// before preloading.
        /// </summary>
        public static void Login()
        {
            WaitingManager.getInstance().StopUIWaiting();
            Debug.Log("check update over");
            if (!VarHolder.ShowLoginWindow)
            {
                UIAssetbundlePreloader.LoadUIAssetbundles();
            }
            else
            {
                if (string.IsNullOrEmpty(BundleFileUtils.loadFile(LOGIN_RECORD)))
                {
                    COTK.Plugin.SDK.Login(delegate(string usrName)
                    {
                        Debug.Log("sdk login");
                        AppDelegate.RestoreSignal();
                        BundleFileUtils.writeFile(LOGIN_RECORD, "1");
                        VarHolder.UserToken = usrName;
                        UIAssetbundlePreloader.LoadUIAssetbundles();
                    });
                }
                else
                {
                    WaitingManager.getInstance().UIWaiting(true);
                    COTK.Plugin.SDK.TokenLogin(delegate(string token)
                    {
                        Debug.Log("token login");
                        WaitingManager.getInstance().StopUIWaiting();
                        AppDelegate.RestoreSignal();
                        VarHolder.UserToken = token;
                        UIAssetbundlePreloader.LoadUIAssetbundles();
                    });
                }
            }
        }

        void Start()
        {
            // A missing file or "true" leaves audio unmuted, and any other text mutes it. The
            // second mute argument is true for the SOUNDON setting and false for MUSICON.
            string val = utils.PersistFileUtils.loadFile(MenuData.SOUNDON);
            if (val == null || val.Equals("true"))
            {
                AudioManager.getInstance().mute(false, true);
            }
            else
            {
                AudioManager.getInstance().mute(true, true);
            }

            string musicVal = utils.PersistFileUtils.loadFile(MenuData.MUSICON);
            if (musicVal == null || musicVal.Equals("true"))
            {
                AudioManager.getInstance().mute(false, false);
            }
            else
            {
                AudioManager.getInstance().mute(true, false);
            }
        }

        void Update()
        {
        }

        private void onOpenCompleted()
        {
        }

        private void UpdateProgress(float currentPercent, int currentFinished, int totalToFinish)
        {
            // Progress is dropped when no panel is open.
            if (menu != null)
            {
                menu.setCurrentValue(currentFinished);
                menu.setTotalValue(totalToFinish);
                menu.updateProgress(currentPercent);
                // Once finished equals total, for example 10 of 10, the panel closes and
                // configuration starts. This is the only route from an update to
                // InitConfiguration.
                if (currentFinished == totalToFinish)
                {
                    menu.close();
                    InitConfiguration();
                }
            }
        }

        private void CheckUpdateResult(CheckResult result)
        {
            WaitingManager.getInstance().StopUIWaiting();
            // NEEDUPDATE opens the panel and leaves the rest to UpdateProgress. The if/else chain
            // below then matches neither other result.
            if (result == CheckResult.NEEDUPDATE)
            {
                OpenUpdatePanel();
            }
            if (result == CheckResult.NONEEDUPDATE)
            {
                SDK.InitSDK();
                InitConfiguration();
            }
            else if(result == CheckResult.FAILURE)
            {
                Debug.Log("CHECK FAIL");
                if (menu != null)
                {
                    menu.close();
                    menu = null;
                }
                // The retry button reruns the same check with the same callbacks after closing any
                // open panel.
                MessageBoxManager.getInstance().Choose(model.TxtConstants.TXT_ERROR, model.TxtConstants.TXT_CHECKNETWORK, model.TxtConstants.TXT_RETRY, string.Empty, (object[] args) =>
                {
                    WaitingManager.getInstance().UIWaiting(true);
                    AssetBundleManager.getInstance().checkUpdate(new UpdatePrograss(UpdateProgress), url + platformPath, new CheckUpdateResult(this.CheckUpdateResult));
                });
            }
        }

        private void OpenUpdatePanel()
        {
            // Instantiated under anchor with unit scale and zero local position. Assigning menu is
            // what makes UpdateProgress start reporting.
            GameObject temp = Instantiate(Resources.Load(UI_PREFAB)) as GameObject;
            temp.transform.parent = anchor;
            temp.transform.localScale = new Vector3(1, 1, 1);
            temp.transform.localPosition = Vector3.zero;
            menu = temp.GetComponent<UIUpdating>();
        }

        public void destory(object arg)
        {
            // Closes any open update panel before destroying this object.
            if (menu != null)
            {
                menu.close();
            }
            Destroy(gameObject);
        }

        public void OnServerChanged()
        {
            // Takes the first item equal to the selected value. If none matches, FindIndex gives
            // -1, and that value is saved.
            LocalCache.serverID = serverList.items.FindIndex(u => u.Equals(serverList.value));
            utils.PersistFileUtils.writeFile(DEFAULT_SERVER, LocalCache.serverID.ToString());
        }

        public void OnLoginServerClick()
        {
            UIButtonTools.onButtonClick();

            // Unlike CheckConfigInitOver, this path resets a saved index to 0 when it is not below
            // serverStatusList.Count, and uses 0 when no file exists.
            string serverID = utils.PersistFileUtils.loadFile(DEFAULT_SERVER);         
            int sID = 0;
            if (!string.IsNullOrEmpty(serverID))
            {
                sID = int.Parse(serverID);
                if (sID >= serverStatusList.Count)
                {
                    sID = 0;
                }
            }

            // The popup receives, in this order: the selection callback, the current index, the
            // status list and the login server menu.
            List<object> pass = new List<object>();
            pass.Add(new OnEvent(OnServerSelectClick));
            pass.Add(sID);
            pass.Add(serverStatusList);
            pass.Add(loginServerMenu);

            MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopLoginServerControl", pass, false, false);
        }

        private void OnServerSelectClick(object arg)
        {
            // arg is a string index. It is used directly to index serverList.items and is saved as
            // the new default.
            int serverIdx = int.Parse((string)arg);

            LocalCache.serverID = serverIdx;           
            serverList.value = serverList.items[serverIdx];
            serverLastName.text = serverList.value;
            utils.PersistFileUtils.writeFile(DEFAULT_SERVER, LocalCache.serverID.ToString());
        }
    }
}
