/*
 * Acts as the game's shared service hub: one lazily created GameManager holds the effect, skill,
 * material, path-finding and configuration objects, which other code reaches through get/set
 * pairs. It also records when the game was paused, hides and restores the scene cameras, and
 * clears per-scene managers on cleanCurrentScene. Calls into the Android plugin (update check,
 * payment setup, login, payment) set an interrupt flag that pauseGame reads, so a pause raised
 * while that flag is on leaves the pause time alone. The rest of the file holds protobuf
 * configuration types, a generic observer base, an XML-backed info table, constants and a simple
 * event record.
 */
using model;
using UnityEngine;
using System.Collections.Generic;
using COTK.Controllers;
using System.Xml;
using model.skill;
using System;
using Utils;
using CYMEZO.Client;
using OBRONEX.IntroSystem;
using pathfinder;
using utils;
using COTK.Controllers.LineBattle;
using ProtoBuf;

namespace model
{
/// <summary>
/// 数据，配置，接口，事件管理
/// </summary>
public class GameManager
{
    /// <summary>
    /// Single shared instance, created on the first getInstance call and reused after that.
    /// </summary>
    private static GameManager INSTANCE;
    private Configuration config;
    private gacha.GachaPool gachaPool;
    public GlobalListener globalListener = null;
    private InfoConfiguration infoConfig;
    public IntroductionManager introductionManager;
    public BattleManager battleManager;
    private SkillManager skillMgr;
    private ISkillFactory skillFactory;
    private MaterialManager sMatManager; //技能需要用到的材料方法
    private HeroMaterialManager heroMatManager;
    private HeroFXManager heroFXManager;
    private PathFinder pathFinder;
    private IDevice device;
    private efx.EfxManager efxMgr;
    private Switcher switcher;
    /// <summary>
    /// Only moves forward in time; see setPauseTime.
    /// </summary>
    private System.DateTime pauseTime;
    private float noActionTime = 0.0f;
    private bool isEliteStory = false;

    private DisconnectorDetector disconnectorDetector;
    
    /// <summary>
    /// Builds the default managers. setPauseTime(Now) is accepted here because pauseTime still
    /// holds DateTime's default minimum value, so the comparison in setPauseTime is at least 0.
    /// </summary>
    private GameManager()
    {
        device = new CIosDevice();
        efxMgr = new efx.EfxManager();
        infoConfig = new InfoConfiguration();
        skillMgr = new SkillManager();
        introductionManager = new IntroductionManager();
        noActionTime = 0.0f;
        sMatManager = new MaterialManager();
        heroMatManager = new HeroMaterialManager();
        heroFXManager = new HeroFXManager();
        setPauseTime(System.DateTime.Now);
        isEliteStory = false;
        disconnectorDetector = new DisconnectorDetector();
    }

    public gacha.GachaPool getGachaPool()
    {
        return gachaPool;
    }

    public level.LevelRecordPool getLevelPool()
    {
        return null;
    }

    public void freeOnlineData()
    {
    }

    public hero.HeroDex getHeroDex()
    {
        return null;
    }

    public DisconnectorDetector getDisconnectorDetector()
    {
        return disconnectorDetector;
    }

    public void initConfiguration(bool isLocal = false)
    {
        config = new Configuration(isLocal, false);
        
    }
    
    public void initConfiguration(Configuration config)
    {
        this.config = config;
    }

	/// <summary>
	/// Keeps the latest time seen: a time earlier than the stored one is logged but ignored. For
	/// example, with 10:05 stored, passing 10:00 leaves 10:05, while passing 10:05 again is
	/// accepted because CompareTo returns 0.
	/// </summary>
	public void setPauseTime(DateTime pTime) {
        Debug.Log("set pause time: " + pTime);
        if (pTime.CompareTo(pauseTime) >= 0)
        {
            pauseTime = pTime;
        }
		
	}

	public DateTime getPauseTime() {
		return pauseTime;
	}

    

    /// <summary>
    /// Hides the scenes by setting culling masks to 0 and saving the previous masks in
    /// orgCullingMask and orgCamFiveMask for restoreMainCamera. The nonzero checks mean a second
    /// call in a row does not overwrite a saved mask with 0. It expects Camera.main to exist and an
    /// object tagged CHARACTERCAM, if found, to carry a Camera.
    /// </summary>
    public void pauseMainCamera()
    {
        if (Camera.main.cullingMask != 0)
        {
            int bitmask = Camera.main.cullingMask;
            CameraClearFlags orgAll = Camera.main.clearFlags;
            if (Camera.main.cullingMask != 0)
            {
                orgCullingMask = Camera.main.cullingMask;
            }
            Camera.main.cullingMask = 0;
        }
        GameObject go = GameObject.FindWithTag("CHARACTERCAM");
        if (go != null)
        {
            Camera cam = go.GetComponent<Camera>();
            if (cam.cullingMask != 0)
            {
                int bitmask = cam.cullingMask;
                CameraClearFlags orgAll = cam.clearFlags;
                if (cam.cullingMask != 0)
                {
                    orgCamFiveMask = cam.cullingMask;
                }
                cam.cullingMask = 0;
            }
            // The UIPanel on the same object is disabled too, and restoreMainCamera enables it
            // again.
            UIPanel panel = go.GetComponent<UIPanel>();
            if (panel != null)
            {
                panel.enabled = false;
            }
        }
    }



    /*获取会员每天的礼物*/
    public dailypresent.DailyPresent getDailyPresent()
    {
        return null;
    }



    public void setSkillFactory(ISkillFactory skillFactory)
    {
        this.skillFactory = skillFactory;
    }

    public ISkillFactory  getSkillFactory()
    {
        return this.skillFactory;
    }

    public float getNoActionTime()
    {
        return noActionTime;
    }

    public SkillManager getSkillManager()
    {
        return this.skillMgr;
    }

    public void setNoActionTime(float noActionTime)
    {
        this.noActionTime = noActionTime;
    }

    
    /// <summary>
    /// Undoes pauseMainCamera. A mask is written back only while it is still 0, so a camera whose
    /// mask was changed in between keeps its new mask. The character camera is also re-enabled.
    /// </summary>
    public void restoreMainCamera()
    {
        if (Camera.main.cullingMask == 0)
        {
            Camera.main.cullingMask = orgCullingMask;
        }
        GameObject go = GameObject.FindWithTag("CHARACTERCAM");
        if (go != null)
        {
            Camera cam = go.GetComponent<Camera>();
            if (cam.cullingMask == 0)
            {
                cam.enabled = true;
                cam.cullingMask = orgCamFiveMask;
            }
            UIPanel panel = go.GetComponent<UIPanel>();
            if (panel != null)
            {
                panel.enabled = true;
            }
        }
    }

    public InfoConfiguration getInfoConfig()
    {
        return infoConfig;
    }

    public Switcher getSwitcher()
    {
        return this.switcher;
    }

    public void setSwitcher(Switcher switchr)
    {
        this.switcher = switchr;
    }

    public model.mail.MailBox getMailBox()
    {
        return null;
    }

    public model.notice.NoticeBox getNoticeBox()
    {
        return null;
    }
    
    public void setMaterialManager(MaterialManager smm)
    {
        this.sMatManager = smm;
    }

    public MaterialManager getMaterialManager()
    {
        return sMatManager;
    }

    public void setHeroMaterialManager(HeroMaterialManager smm)
    {
        this.heroMatManager = smm;
    }

    public HeroMaterialManager getHeroMaterialManager()
    {
        return heroMatManager;
    }

	/// <summary>
	/// Records the pause time only when no plugin call has set the interrupt flag.
	/// </summary>
	public void pauseGame() {
        if(!this._pluginInterrupt){
		    setPauseTime(System.DateTime.Now);
        }
	}

	public void resumeGame() {
        if (!this._pluginInterrupt)
        {
        }
	}
    
    public void setHeroFXManager(HeroFXManager smm)
    {
        this.heroFXManager = smm;
    }

    public HeroFXManager getHeroFXManager()
    {
        return heroFXManager;
    }
    
    public void setLayerManager(LayerManager lyerManager)
    {
    }

    public void setPathFinder(PathFinder pathFinder)
    {
        this.pathFinder = pathFinder;
    }

    public PathFinder getPathFinder()
    {
        return pathFinder;
    }
	
	public LayerManager getLayerManager() {
        return null;
	}

    public Configuration getConfig()
    {
        return config;
    }
    
    public void setConfig(Configuration config)
    {
        this.config = config;
    }
    /// <summary>
    /// Lazily creates the shared instance on first use.
    /// </summary>
    public static GameManager getInstance()
    {
        if (INSTANCE == null)
        {
            INSTANCE = new GameManager();
        }
        return INSTANCE;
    }

    public IDevice getDevice()
    {
        return device;
    }

    /// <summary>
    /// Tears down per-scene state: audio, effects, the transform cache, skill objects, hero effect
    /// and material managers, and skill materials. Each stage logs how long it took, measured in
    /// DateTime ticks.
    /// </summary>
    public void cleanCurrentScene()
    {
        Debug.Log("enter clean sceene");
        if(AudioManager.getInstance() !=null)
        {
            AudioManager.getInstance().Clear();
        }
        // Ticks are 100 nanoseconds each, so a logged difference of 10000 means 1 millisecond.
        long begin = System.DateTime.Now.Ticks;
        if (efxMgr != null)
        {
            efxMgr.clear();
        }
        long end = System.DateTime.Now.Ticks;
        Debug.Log("efx and lstener clear: " + (end - begin));
        begin = System.DateTime.Now.Ticks;

        end = System.DateTime.Now.Ticks;
        Debug.Log("clear resource time : " + (end - begin));
        begin = System.DateTime.Now.Ticks;
        TransformUtil.getInstance().clearCache();
        end = System.DateTime.Now.Ticks;
        Debug.Log("transform util clear cache: " + (end - begin));
        begin = System.DateTime.Now.Ticks;
        
        
        
        end = System.DateTime.Now.Ticks;
        Debug.Log("hero head free time: " + (end - begin));
        begin = System.DateTime.Now.Ticks;
       
        //英雄技能效果和英雄的材料
        skillMgr = new SkillManager();
        if (heroFXManager != null)
        {
            heroFXManager.clear();
        }
        if (heroMatManager != null)
        {
            heroMatManager.clear();
        }
        getEfxManager().clear();
        if (sMatManager != null)
        {
            sMatManager.reset();
        }
        end = System.DateTime.Now.Ticks;
        Debug.Log("clear rest resources: " + (end - begin));
    }

    public void resetSkillManager()
    {
        skillMgr = new SkillManager();
    }

    public List<IMouseListener> getMouseListener()
    {
        return null;
    }

    /// <summary>
    /// Hands the listener to the scene's GlobalListener: the one set here, else the one on the
    /// main camera.
    /// </summary>
    public void addMouseListener(IMouseListener listener)
    {
        // The explicitly set globalListener wins. Only when it is null is the main camera looked
        // up again, on every call.
        GlobalListener target = globalListener != null ? globalListener : Camera.main.GetComponent<GlobalListener>();
        target.AddMouseListener(listener);
    }

    public efx.EfxManager getEfxManager()
    {
        return efxMgr;
    }
    
    /// <summary>
    /// Disconnects from the server before shutting down audio.
    /// </summary>
    public void exitGame()
    {
        GameClient.Instance().Disconnect();

        AudioManager.getInstance().quit();
    }
    /// <summary>
    /// 检查更新
    /// </summary>
    public void checkUpdate(string updateUrl, string updateAPK)
    {
        // The flag is left on after this call. It stays set until something calls
        // setPluginInterrupt(false), so pauseGame records nothing meanwhile.
        setPluginInterrupt(true);
        // The Java handles are created once and shared. callLogin and callPay use jo without
        // creating it, so checkUpdate or initPaySDK must run before them.
        if (jc == null && jo == null)
        {
            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
        jo.Call("checkVersion", updateUrl, updateAPK);
    }
    public void initPaySDK(){
        setPluginInterrupt(true);
        if (jc == null && jo == null)
        {
            jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
        jo.Call("initPay","aaa");
        // This is the only plugin call here that clears the interrupt flag itself once the Java
        // call returns.
        setPluginInterrupt(false);
    }

    public void callLogin()
    {
        setPluginInterrupt(true);
        jo.Call("login");
    }

    /// <summary>
    /// Forwards the payment arguments, in the same order, to the activity's startPay method, with
    /// the interrupt flag set first.
    /// </summary>
    public void callPay(int amount, int money, string exorderno, string notifyurl, string cpprivateinfo)
    {
        setPluginInterrupt(true);
        jo.Call("startPay", amount, money, exorderno, notifyurl, cpprivateinfo);
    }
    /// <summary>
    /// Cached handle to the Unity player class and its current activity, filled lazily by
    /// checkUpdate or initPaySDK.
    /// </summary>
    private AndroidJavaClass jc = null;
    private AndroidJavaObject jo = null;
    CameraClearFlags orgFlag;
    /// <summary>
    /// Culling mask that pauseMainCamera saved for the main camera.
    /// </summary>
    int orgCullingMask;
    CameraClearFlags camFiveFlag;
    int orgCamFiveMask;
    /// <summary>
    /// Set by the plugin calls and read by pauseGame and resumeGame.
    /// </summary>
    bool _pluginInterrupt;
    public bool isPluginInterrupt()
    {
        return _pluginInterrupt;
    }
    public void setPluginInterrupt(bool interrupt)
    {
        _pluginInterrupt = interrupt;
    }
    public void addTips(string tip)
    {
    }
}
/// <summary>
/// Protobuf-serialised fury settings. The ProtoMember numbers 1 to 6 fix the wire field of each
/// property. The setters are private, so values come only from the full constructor or from
/// deserialisation, which uses the empty constructor.
/// </summary>
[ProtoContract]
public class FuryConfig
{
    public FuryConfig()
    {
    }
    public FuryConfig(int initPVEFury, int initPVPFury, int maxFury, float furyIncre, int soldierRecover, int bossRecover)
    {
        InitPVEFury = initPVEFury;
        InitPVPFury = initPVPFury;
        MaxFury = maxFury;
        FuryIncre = furyIncre;
        SoldierFuryRecover = soldierRecover;
        BossFuryRecover = bossRecover;
    }
    [ProtoMember(1)]
    public int InitPVEFury { get; private set; }
    [ProtoMember(2)]
    public int InitPVPFury { get; private set; }
    [ProtoMember(3)]
    public int MaxFury { get; private set; }
    [ProtoMember(4)]
    public float FuryIncre { get; private set; }
    [ProtoMember(5)]
    public int SoldierFuryRecover { get; private set; }
    [ProtoMember(6)]
    public int BossFuryRecover { get; private set; }
}
}
namespace model
{
    /// <summary>
    /// Observer base that keeps its observers in insertion order with no duplicates.
    /// </summary>
    public abstract class IObservable<T>
    {
        protected LinkedList<IObserver<T>> observers;

        public IObservable()
        {
            this.observers = new LinkedList<IObserver<T>>();
        }

        /// <summary>
        /// Contains is a linear scan, so adding costs O(n). Adding an observer that is already
        /// registered does nothing.
        /// </summary>
        public virtual void addObserver(IObserver<T> ob)
        {
            if(!this.observers.Contains(ob))
                this.observers.AddLast(ob);
        }

        public void clearObserver()
        {
            this.observers.Clear();
        }

        public void removeObserver(IObserver<T> ob)
        {
            this.observers.Remove(ob);
        }

        /// <summary>
        /// Copies the list into an array before the loop, so an observer may add or remove
        /// observers during update without breaking the loop. Such changes take effect on the next
        /// NotifyAll. Null entries are skipped, and the observable itself is passed as the sender.
        /// </summary>
        public virtual void NotifyAll(T evt)
        {
            IObserver<T>[] observers = new IObserver<T>[this.observers.Count];
            this.observers.CopyTo(observers, 0);
            foreach (IObserver<T> observer in observers)
            {
                if (observer != null)
                {
                    observer.update(this, evt);
                }
               
            }
        }
        
    }

}
namespace model {
    //读取XML配置配置信息，位置为Asset/Resource/Config下
    //注意:配置文件中不能有空。
    public class InfoConfiguration
    {
        /// <summary>
        /// Resources.Load path, relative to a Resources folder and without file extension.
        /// </summary>
        protected const string PATH = "config/Info";
        protected const string ELE_UNIT = "unit";
        protected const string ELE_ENTITY = "entity";
       
        protected const string ELE_MAGIC = "spell";
        protected const string ELE_SKILL = "skill";
        protected const string ELE_HERO = "hero";

        protected const string ELE_DESC = "desc";
        protected const string ELE_NAME = "name";
        protected const string ELE_ID = "id";

        protected const string PATH_TIPS = "config/tips";
        protected const string ELE_TIP = "tip";
        protected const string ROOT_TIPS = "tips";
        
        private InfoHeroResource[] infoHeroRes;
        private InfoSkillResource[] infoSkillRes;
        
        private readonly string ROOT = "configuration";

        public InfoConfiguration()
        {
           
        }

        /// <summary>
        /// Parses the info XML under the root element: each hero and each skill element gives a
        /// resource built from its id, desc and name attributes. Int32.Parse throws on a
        /// non-numeric id, and a missing attribute leaves Attributes[...] null, so reading Value
        /// throws.
        /// </summary>
        private void loadInfo() {
            TextAsset textAsset = (TextAsset)Resources.Load(InfoConfiguration.PATH);
             	
            XmlDocument doc=new XmlDocument();
            // Without a resolver, external DTDs and entities referenced by the XML are not
            // fetched.
            doc.XmlResolver = null;
            doc.LoadXml(textAsset.text);
            XmlNodeList nodeList = doc.SelectSingleNode(this.ROOT).SelectNodes(ELE_UNIT);
            int count = 0;

            nodeList = doc.SelectSingleNode(this.ROOT).SelectNodes(ELE_HERO);
            this.infoHeroRes = new InfoHeroResource[nodeList.Count];
            count = 0;
            
            foreach(XmlNode node in nodeList)
            {
                int id = System.Int32.Parse(node.Attributes[ELE_ID].Value);
                infoHeroRes[count] = new InfoHeroResource(id);
                string desc = node.Attributes[ELE_DESC].Value;
                infoHeroRes[count].setDesc(desc);
                string name = node.Attributes[ELE_NAME].Value;
                infoHeroRes[count].setName(name);
                count++;
            }

            nodeList = doc.SelectSingleNode(this.ROOT).SelectNodes(ELE_SKILL);
            this.infoSkillRes = new InfoSkillResource[nodeList.Count];
            count = 0;
            foreach (XmlNode node in nodeList)
            {
                int id = System.Int32.Parse(node.Attributes[ELE_ID].Value);
                infoSkillRes[count] = new InfoSkillResource(id);
                string desc = node.Attributes[ELE_DESC].Value;
                infoSkillRes[count].setDesc(desc);
                string name = node.Attributes[ELE_NAME].Value;
                infoSkillRes[count].setName(name);
                count++;
            }
            doc = null;
            
        }
        /// <summary>
        /// Linear search of the array filled by loadInfo. With duplicate ids the first match wins,
        /// and an unknown id returns null.
        /// </summary>
        public InfoHeroResource getInfoHeroRes(int id)
        {
            foreach (InfoHeroResource res in infoHeroRes)
            {
                if (res.getTypeID() == id)
                {
                    return res;
                }
            }
            return null;
            
        }
        /// <summary>
        /// Same lookup as getInfoHeroRes, over the skill entries.
        /// </summary>
        public InfoSkillResource getInfoSkillRes(int id)
        {


            foreach (InfoSkillResource res in infoSkillRes)
            {
                if (res.getTypeID() == id)
                {
                    return res;
                }
            }
            return null;

        }
       
        
        
        
    }

    public class InfoHeroResource : InfoResource
    {
        public InfoHeroResource(int typeID) : base(typeID) { }
    }
    public class InfoSkillResource : InfoResource
    {
        public InfoSkillResource(int typeID) : base(typeID) { }
    }
}
namespace model
{
public class GameConstants
{
    public static readonly string PLANE_MGR = "mainPlane";
    public static readonly string GAME_BG = "buttomPlane";
 public const string SERVER_ADDR="192.168.1.103";
    public const int SERVER_PORT=8010;
    public const string MAP_BACKGROUND = "BG";
	public const int VERCODE=2;
    public const string UPDATE_URL = "http://203.0.113.10:8080/zuitianxia2/";
    public const string UPDATE_APKNAME = "zuitianxia_newversion";
}
public class HeroConstants
{
    public const int HERO_DIAOCHAN = 0;
}
public class SdkConstants
{
    public const string VENDORPREFIX = "";
    public const string ANDROID_SUFFIX = ".apk";
}
/// <summary>
/// An event name plus an ordered list of arguments. The parameterless constructor leaves the name
/// at the enum's default value.
/// </summary>
public class GameEvent
{

    private EventConstants eventName;
    private List<object> args;
    public GameEvent()
    {
        args=new List<object>();
    }
    public GameEvent(EventConstants name)
    {
        eventName = name;
        args = new List<object>();
    }
    public void addArgs(object arg)
    {
        args.Add(arg);
    }

    /// <summary>
    /// Returns a new array on each call, so changes by the caller do not reach the stored
    /// arguments.
    /// </summary>
    public object[] getArgs()
    {
        return args.ToArray();
    }
    public EventConstants getName()
    {
        return eventName;
    }
    
}
}

namespace COTK.Models
{
    /// <summary>
    /// Protobuf-serialised on/off switches, stored as field 1 of the message.
    /// </summary>
    [ProtoContract]
    public class SwitcherConfig
    {
        [ProtoMember(1)]
        private Dictionary<string, bool> switches = new Dictionary<string, bool>();

        //初始化带默认值，本地保存的数据反序列化会用到。
        public SwitcherConfig()
        {
           
        }
        /// <summary>
        /// Reads each "switch" child of the root element and skips any element lacking a status or
        /// name attribute. Status 1 means open and any other integer means closed. A later element
        /// with the same name overwrites an earlier one: status 0 then status 1 for one name ends
        /// open. A non-integer status makes int.Parse throw.
        /// </summary>
        public SwitcherConfig(XmlDocument doc)
        {
            XmlElement root = doc.DocumentElement;
            XmlNodeList list = root.SelectNodes("switch");
            foreach (XmlNode node in list)
            {
                if (node.Attributes["status"] != null && node.Attributes["name"]!=null)
                {
                    int status = int.Parse(node.Attributes["status"].Value);
                    if (switches.ContainsKey(node.Attributes["name"].Value))
                    {
                        switches[node.Attributes["name"].Value] = (status == 1);
                    }
                    else
                    {
                        switches.Add(node.Attributes["name"].Value, status == 1);
                    }
                }
            }
        }

        /// <summary>
        /// Names never loaded count as closed.
        /// </summary>
        public bool IsSwitchOpen(string switchName)
        {
            return switches.ContainsKey(switchName) && switches[switchName];

        }
    }
}
