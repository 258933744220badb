/*
 * Builds the game configuration by loading XML text assets and parsing them into hero configs, a
 * server list, and fury, button-unlock, refresh-time and switcher settings. The XML comes either
 * from Resources under "config/" or from asset bundles through AssetBundleLoader callbacks.
 * readLocal only changes where the general config, the hero chain and the skills come from; the
 * other sources always use bundles. Each loader sets its own flag once parsing finishes, and
 * isReady combines the flags it lists. Hero data loads as a chain: ids first, then model data,
 * then animation mappings, and each step starts only after the previous one has parsed. The six
 * ProtoMember fields are the protobuf-serialized state.
 */
using UnityEngine;
using System.Xml;
using System;
using System.Linq;
using System.Globalization;
using model;
using System.Collections.Generic;
using ProtoBuf.Meta;
using ProtoBuf;
using CYMEZO.Game;
using COTK.Models;
using OBRONEX.BundleManager;
using model.hero;

namespace model
{
    [ProtoContract]
	public class Configuration
	{
		private const string TRIGGER_EFX = "triggerEfx";
		private const string AFFECTED_EFX = "affectedEfx";
		private const string BULLET_PARTICLE = "particle";
		private const string SERVER_LIST = "serverlist";
		/// <summary>
		/// Keyed by hero id. InitHero adds entries, InitHeroModelConfig adds missing ids and fills
		/// model data, and InitAnimMapping attaches mappings to entries that already exist.
		/// </summary>
		[ProtoMember(1)]
		private Dictionary<int, hero.HeroConfig> heroConfigs;
		[ProtoMember(2)]
		private ServerList serverList;
		[ProtoMember(3)]
		private FuryConfig furyConfig;
		[ProtoMember(4)]
		private Utils.Unlocker.ButtonUnlockConfig unlockConfig;
		[ProtoMember (5)]
		private SwitcherConfig switchConfig;
        [ProtoMember(6)]
        public RefreshTimeConfiguration refreshTimeConfig{get;private set;}
        /// <summary>
        /// _configOK starts true because InitConfig only reaches InitBullet when reading locally.
        /// The other flags start false and are each set by their own loader.
        /// </summary>
        private bool _configOK = true;
		private bool _heroConfigOK = false;
		private bool _heroModelConfigOK = false;
        private bool _animMappingOK = false;
        private bool _skillOK = false;
        private bool _serverInited = false;
        private bool _isFuryConfigOK = false;
        private bool _isBtnConfigOK = false;
        private bool _isRefreshTimeOK = false;
        private bool _isSwitcherOK = false;

        private bool _readLocal;

        /// <summary>
        /// Asset names double as bundle names. Each loader passes the same string to
        /// loadAssetBundle and to AssetBundle.Load, and Resources paths put "config/" in front of
        /// it.
        /// </summary>
        public static readonly string CONFIG_PATH = "config";
        public static readonly string HEROCONFIG_PATH = "heroConfig";
        private readonly string UNIT = "unit";
        private readonly string BULLET = "bullet";
        private readonly string RESOURCE = "resource";
        private readonly string ROOT = "configuration";
        private readonly string HERO = "hero";
        private readonly string HEROMODEL = "heroModel";
        public static readonly string HEROMODELCONFIG = "heroModelConfig1";
        public static readonly string ANIMMAPPING = "heroAnimStateMapping";
        private readonly string PART = "part";
        private readonly string MAT = "mat";
        public static readonly string SKILL_PATH = "skills";
        public static readonly string FURYCONFIG = "furyconfig";

        public static readonly string BUTTONUNLOCK = "buttonunlock";
        public static readonly string REFRESHCONFIG = "refreshConfig";
        public static readonly string SWITCHCONFIG = "switches";
		/// <summary>
		/// Does no loading: heroConfigs and serverList stay null, and of the flags only _configOK
		/// starts true. In C# a call with no arguments binds here rather than to the constructor
		/// with optional parameters, so loading needs at least one argument passed.
		/// </summary>
		public Configuration ()
		{
			
		}
        /// <summary>
        /// The collections are created before any Init call because the loader callbacks add
        /// entries into them. The loaders are started in this order, which lets InitButtonConfig's
        /// object replace one that InitFury may have created first.
        /// </summary>
        public Configuration(bool readLocal = false, bool compress = false)
		{
            _readLocal = readLocal;
			heroConfigs = new Dictionary<int, HeroConfig> ();
            serverList = new ServerList();
			InitConfig ();
			InitHero ();
            InitSkillDoc();
            InitServerList();
            InitFuryConfig();
            InitButtonConfig();
            InitRefreshTimeConfig();
            InitSwitcher();
		}
        private void InitRefreshTimeConfig() {
            // Created before the bundle is requested, so readers get an object even before
            // ParseXML has filled it. The bundle is unloaded only after parsing.
            refreshTimeConfig = new RefreshTimeConfiguration();
            AssetBundleLoader.getInstance().loadAssetBundle(REFRESHCONFIG, (AssetBundle astBundle) =>
            {
                XmlDocument doc = new XmlDocument();
                TextAsset txt = (TextAsset)astBundle.Load(REFRESHCONFIG);
                doc.LoadXml(txt.text);
                refreshTimeConfig.ParseXML(doc);
                _isRefreshTimeOK = true;
                doc = null;
                AssetBundleLoader.getInstance().unloadAssetBundle(REFRESHCONFIG, true);
            }, false);
        }
        private void InitButtonConfig() {
            // Assigned unconditionally, so this replaces any config that InitFury created earlier.
            // Parse fills it once the bundle's text is available.
            unlockConfig = new Utils.Unlocker.ButtonUnlockConfig();
            AssetBundleLoader.getInstance().loadAssetBundle(BUTTONUNLOCK, (AssetBundle astBundle) =>
            {
                XmlDocument doc = new XmlDocument();
                TextAsset txt = (TextAsset)astBundle.Load(BUTTONUNLOCK);
                doc.LoadXml(txt.text);
                unlockConfig.Parse(doc);
                _isBtnConfigOK = true;
                doc = null;
                AssetBundleLoader.getInstance().unloadAssetBundle(BUTTONUNLOCK, true);
            }, false);
        }
        /// <summary>
        /// init fury config
        /// </summary>
        private void InitFuryConfig() {
            AssetBundleLoader.getInstance().loadAssetBundle(FURYCONFIG, (AssetBundle data) =>
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(((TextAsset)data.Load(FURYCONFIG)).text);
                InitFury(doc);
                _isFuryConfigOK = true;
                doc = null;
                AssetBundleLoader.getInstance().unloadAssetBundle(FURYCONFIG, true);
            }, false);
        }
		/// <summary>
		/// Reads six child elements of the root by name, and a missing element makes
		/// SelectSingleNode return null so the read throws. The integers use int.Parse with the
		/// current culture, while furyincre uses the invariant culture, so "1.5" reads as 1.5 in
		/// any locale.
		/// </summary>
		private void InitFury(XmlDocument doc)
		{
			XmlElement root = doc.DocumentElement;
			int pve = int.Parse (root.SelectSingleNode("initPVEfury").InnerText);
			int pvp = int.Parse (root.SelectSingleNode("initPVPfury").InnerText);
			int max = int.Parse (root.SelectSingleNode ("maxfury").InnerText);
			float increase = float.Parse(root.SelectSingleNode ("furyincre").InnerText, CultureInfo.InvariantCulture);
            int killSoldier = int.Parse(root.SelectSingleNode("soldierFury").InnerText);
            int killBoss = int.Parse(root.SelectSingleNode("bossFury").InnerText);
            furyConfig = new FuryConfig(pve, pvp, max, increase, killSoldier, killBoss);
            // Creates a button unlock config only if InitButtonConfig has not already created one.
            if (unlockConfig == null)
                unlockConfig = new Utils.Unlocker.ButtonUnlockConfig();
            root = null;
		}
		public FuryConfig GetFuryConfig()
		{
			return furyConfig;
		}
		public Utils.Unlocker.ButtonUnlockConfig GetButtonUnlockConfig()
		{
			return unlockConfig;
		}
		private void InitConfig()
		{
			// When not reading locally nothing is loaded here, and _configOK keeps its initial
			// true.
			if (_readLocal)
			{
				XmlDocument doc = new XmlDocument ();
				TextAsset text = (TextAsset)Resources.Load("config/" + CONFIG_PATH);
				doc.LoadXml (text.text);
				InitBullet (doc);
				doc = null;
			}
		}

        private void InitHero()
        {
            // Both paths parse the ids, set _heroConfigOK, then ask InitHeroModelData to load
            // model data and run InitHeroAnimMapping afterward. In the Resources path the whole
            // chain runs synchronously inside this call.
            if (_readLocal == true)
            {
                XmlDocument doc = new XmlDocument();
                TextAsset text = (TextAsset)Resources.Load("config/" + HEROCONFIG_PATH);
                doc.LoadXml(text.text);
                InitHero(doc);
                _heroConfigOK = true;
                InitHeroModelData(InitHeroAnimMapping);
                doc = null;
            }
            else
            {
                AssetBundleLoader.getInstance().loadAssetBundle(HEROCONFIG_PATH, (AssetBundle assetbundle) =>
                {
                    var doc = new XmlDocument();
                    string a = ((TextAsset)assetbundle.Load(HEROCONFIG_PATH)).text;
                    doc.LoadXml(a);
                    InitHero(doc);
                    // Set once the hero ids are read.
                    _heroConfigOK = true;
                    InitHeroModelData(InitHeroAnimMapping);
                    doc = null;
                    AssetBundleLoader.getInstance().unloadAssetBundle(HEROCONFIG_PATH, true);
                }, false);
            }
        }

        /// <summary>
        /// Inits the hero animation mapping.
        /// </summary>
        private void InitHeroAnimMapping()
        {
            // Runs as the completion callback of InitHeroModelData. Mappings are therefore applied
            // after model data has created entries for every hero id in the model file.
            if (_readLocal)
            {
                XmlDocument doc = new XmlDocument();
                TextAsset text = (TextAsset)Resources.Load("config/" + ANIMMAPPING);
                doc.LoadXml(text.text);
                InitAnimMapping(doc);
            }
            else
            {
                AssetBundleLoader.getInstance().loadAssetBundle(ANIMMAPPING, (AssetBundle assetbundle) =>
                {
                    var doc = new XmlDocument();
                    string a = ((TextAsset)assetbundle.Load(ANIMMAPPING)).text;
                    doc.LoadXml(a);
                    InitAnimMapping(doc);
                    doc = null;
                    AssetBundleLoader.getInstance().unloadAssetBundle(ANIMMAPPING, true);
                }, false);
            }
        }

        /// <summary>
        /// Inits the hero model data.
        /// </summary>
        private void InitHeroModelData(Action onInitOver)
        {
            // onInitOver is not called here. It is forwarded to InitHeroModelConfig, which calls
            // it after every hero node has been parsed.
            if (_readLocal)
            {
                XmlDocument doc = new XmlDocument();
                TextAsset text = (TextAsset)Resources.Load("config/" + HEROMODELCONFIG);
                doc.LoadXml(text.text);
                InitHeroModelConfig(doc, onInitOver);
            }
            else
            {
                AssetBundleLoader.getInstance().loadAssetBundle(HEROMODELCONFIG, (AssetBundle assetbundle) =>
                {
                    var doc = new XmlDocument();
                    string a = ((TextAsset)assetbundle.Load(HEROMODELCONFIG)).text;
                    doc.LoadXml(a);
                    InitHeroModelConfig(doc, onInitOver);
                    doc = null;
                    AssetBundleLoader.getInstance().unloadAssetBundle(HEROMODELCONFIG, true);
                }, false);
            }
        }

        /// <summary>
        /// Initializes the skill document.
        /// </summary>
        private void InitSkillDoc()
        {
            // InitSkills only sets _skillOK; the document's contents are not read.
            if (_readLocal)
            {
                XmlDocument doc = new XmlDocument();
                TextAsset text = (TextAsset)Resources.Load("config/" + SKILL_PATH);
                doc.LoadXml(text.text);
                InitSkills(doc);
            }
            else
            {
                AssetBundleLoader.getInstance().loadAssetBundle(SKILL_PATH, (AssetBundle astBundle) =>
                {
                    var doc = new XmlDocument();
                    string a = ((TextAsset)astBundle.Load(SKILL_PATH)).text;
                    doc.LoadXml(a);
                    InitSkills(doc);
                    doc = null;
                    AssetBundleLoader.getInstance().unloadAssetBundle(SKILL_PATH, true);
                }, false);
            }
        }

        /// <summary>
        /// Inits the server list.
        /// </summary>
        private void InitServerList()
        {
            // Servers are appended to the list the constructor created. _serverInited is set only
            // if every entry parsed without throwing.
            AssetBundleLoader.getInstance().loadAssetBundle(SERVER_LIST, (AssetBundle astBundle) =>
            {
                var doc = new XmlDocument();
                string content = ((TextAsset)astBundle.Load(SERVER_LIST)).text;
                doc.LoadXml(content);
                InitServerList(doc);
                _serverInited = true;
                doc = null;
                AssetBundleLoader.getInstance().unloadAssetBundle(SERVER_LIST, true);
            }, false);
        }

        /// <summary>
        /// Inits the server list.
        /// </summary>
        /// <param name="doc">Document.</param>
        private void InitServerList(XmlDocument doc)
        {
            var root = doc.DocumentElement;
            // A document with no root element adds no servers but still lets the callback set
            // _serverInited.
            if (null != root)
            {
                var servers = root.SelectNodes("server");
                foreach (XmlNode server in servers)
                {
                    // Port is parsed as an integer, and status becomes true only for 1, so status
                    // 2 counts as false. A missing attribute makes the indexer return null, and
                    // the .Value read throws.
                    serverList.AddServer(server.Attributes["name"].Value,
                                            server.Attributes["address"].Value,
                                            int.Parse(server.Attributes["port"].Value),
                                            int.Parse(server.Attributes["status"].Value) == 1);
                }
            }
        }

        private void InitSkills(XmlDocument doc)
        {
            _skillOK = true;
        }

		public bool isReady{
			get{
				// Stays false until each listed loader has set its flag, so data read through the
				// getters before then may be incomplete.
				return _configOK && _heroConfigOK &&
                    _heroModelConfigOK && _animMappingOK && _skillOK && _serverInited 
                    && _isFuryConfigOK && _isBtnConfigOK && _isSwitcherOK;
			}
		}

		/// <summary>
		/// Only the id of each hero node is read, through XmlHelper.GetValue with default 0. A node
		/// whose id is missing or empty therefore gets id 0.
		/// </summary>
		private void InitHero(XmlDocument doc)
		{
            Debug.Log("Init Hero");
			int id = 0;
			XmlNode root = doc.SelectSingleNode (ROOT);
			XmlNodeList heroList = root.SelectNodes (HERO);
            Dictionary<int, HeroSource> heroSource = new Dictionary<int, HeroSource>();
            Dictionary<int, MobSource> mobSource = new Dictionary<int, MobSource>();
			foreach (XmlNode heroNod in heroList)
			{
				HeroConfig config = new HeroConfig ();
				config.setID(int.Parse(XmlHelper.GetValue(heroNod, "id", 0)));
				// Adds the HeroConfig holding the id. A duplicate id throws
				// from Dictionary.Add.
				heroConfigs.Add(config.getID(), config);
			}
			heroList = null;
			Debug.Log ("Init Hero over...");
		}
		

		/// <summary>
		/// Fills model data for each hero node, then calls onInitOver before setting
		/// _heroModelConfigOK. Because onInitOver loads the anim mappings, in the Resources path
		/// they are already applied when the flag is set. An exception thrown from onInitOver
		/// leaves the flag false.
		/// </summary>
		private void InitHeroModelConfig(XmlDocument doc, Action onInitOver)
		{
            Debug.Log("Start to load heroModel config");
			XmlNode root = doc.SelectSingleNode (ROOT);

			XmlNodeList heroList = root.SelectNodes (HERO);
			int id = 0;

			foreach (XmlNode heroNod in heroList)
			{
                id = int.Parse(heroNod.Attributes["id"].Value);
                // After this Add the ContainsKey check below is always true, so every node with a
                // heroModel child is filled.
                if (!heroConfigs.ContainsKey(id))
                    heroConfigs.Add(id, new HeroConfig());
                if (heroConfigs.ContainsKey(id))
                {
                    XmlNode heroModel = heroNod.SelectSingleNode(HEROMODEL);
                    // A hero node without a heroModel child only gets an entry. Otherwise a
                    // missing size or shadowSize defaults to 1 and a missing keyPosBone to the
                    // empty string, and sizes are parsed with the invariant culture.
                    if (null != heroModel)
                    {
                        //hero model name
                        if (null != heroModel.Attributes["modelName"])
                            heroConfigs[id].setModelName(heroModel.Attributes["modelName"].Value);
                        else
                            Debug.LogError("hero" + id + " no model");
                        //model size
                        if (null != heroModel.Attributes["size"])
                            heroConfigs[id].setSize(float.Parse(heroModel.Attributes["size"].Value, CultureInfo.InvariantCulture));
                        else
                            heroConfigs[id].setSize(1);
                        //shadow size
                        if (null != heroModel.Attributes["shadowSize"])
                            heroConfigs[id].setshadowSize(float.Parse(heroModel.Attributes["shadowSize"].Value, CultureInfo.InvariantCulture));
                        else
                            heroConfigs[id].setshadowSize(1);
                        //key pos
                        if (null != heroModel.Attributes["keyPosBone"])
                            heroConfigs[id].setKeyPosName(heroModel.Attributes["keyPosBone"].Value);
                        else
                            heroConfigs[id].setKeyPosName(string.Empty);
                        //effects bind to bones
                        if (null != heroModel.Attributes["boneEfx"])
                        {
                            // Entries are separated by ';', each with three ':'-separated fields
                            // for addBonesEfx, and an empty third field means 1. For
                            // "spine:glow:2.5;head:halo:" the second entry gets 1. A trailing ';'
                            // produces an empty entry that splits into one field and logs the
                            // warning.
                            var efxArr = heroModel.Attributes["boneEfx"].Value.Split(';');
                            foreach (var efxItem in efxArr)
                            {
                                var itemInfo = efxItem.Split(':');

                                if (3 == itemInfo.Length)
                                {
                                    if (itemInfo[2].Equals(string.Empty))
                                        heroConfigs[id].addBonesEfx(itemInfo[0], itemInfo[1], 1);
                                    else
                                        heroConfigs[id].addBonesEfx(itemInfo[0], itemInfo[1], float.Parse(itemInfo[2], CultureInfo.InvariantCulture));
                                }
                                else
                                    Debug.LogWarning(id + " boneEfx wrong");
                            }
                        }

                        // Mat names are collected in document order, and a heroModel with no mat
                        // children gets an empty list.
                        XmlNodeList matsNodeList = heroModel.SelectNodes(MAT);
                        var mats = new List<string>();
                        foreach (XmlNode matNode in matsNodeList)
                        {
                            mats.Add(matNode.Attributes["name"].Value);
                        }
                        heroConfigs[id].setMats(mats);

                        XmlNodeList nodeList = heroModel.SelectNodes(RESOURCE);
                        // The array is sized by the number of resource nodes, so state values must
                        // run from 0 to count-1. With 3 nodes, state 3 is logged and skipped.
                        HeroAnimInfo[] animList = new HeroAnimInfo[nodeList.Count];
                        // States that never appear leave null slots in animList, and a repeated
                        // state overwrites the earlier entry.
                        foreach (XmlNode heroModelNod in nodeList)
                        {
                            int state = int.Parse(heroModelNod.Attributes["state"].Value);
                            HeroAnimInfo info = new HeroAnimInfo();
                            info.animName = heroModelNod.Attributes["animName"].Value;
                            // The integer is cast straight to the enum, so values the enum does
                            // not define are kept as they are.
                            info.playerId = (HeroAnimPlayerType)(int.Parse(heroModelNod.Attributes["playerId"].Value));

                            // Turn values are parsed as float and truncated toward zero, so 4.7
                            // becomes 4. A missing totalTurn defaults to 5, a missing attackTurn
                            // or keyTurn to -1, and a missing fxName to the empty string.
                            if (null != heroModelNod.Attributes["totalTurn"])
                                info.totalTurn = (int)(float.Parse(heroModelNod.Attributes["totalTurn"].Value));
                            else
                                info.totalTurn = 5;
                            if (null != heroModelNod.Attributes["attackTurn"])
                                info.attackTurn = (int)(float.Parse(heroModelNod.Attributes["attackTurn"].Value));
                            else
                                info.attackTurn = -1;
                            if (null != heroModelNod.Attributes["keyTurn"])
                                info.KeyTurn = (int)(float.Parse(heroModelNod.Attributes["keyTurn"].Value));
                            else
                                info.KeyTurn = -1;
                            if (null != heroModelNod.Attributes["fxName"])
                                info.fxName = heroModelNod.Attributes["fxName"].Value;
                            else
                                info.fxName = string.Empty;

                            if (state >= animList.Length)
                            {
                                Debug.Log(id);
                                continue;
                            }
                            animList[state] = info;
                        }
                        heroConfigs[id].setAnim(animList);
                    }
                    heroModel = null;
                }
			}
			heroList = null;
			if (onInitOver != null)
				onInitOver();
            _heroModelConfigOK = true;
		}
		/// <summary>
		/// Builds, for each hero node, a dictionary from gameState to the states in its comma list.
		/// Empty items are skipped, so "3,4," gives [3, 4]. A gameState repeated within one hero
		/// throws from Dictionary.Add.
		/// </summary>
		private void InitAnimMapping(XmlDocument heroAnimMappingData)
		{
			XmlNode root = heroAnimMappingData.SelectSingleNode (ROOT);
			
			XmlNodeList heroList = root.SelectNodes (HERO);
			int id = 0;
			
			foreach (XmlNode heroNod in heroList)
			{
				id = int.Parse(heroNod.Attributes["id"].Value);
				XmlNodeList nodeList = heroNod.SelectNodes("mapping");
				Dictionary<int,List<int>> mapping = new Dictionary<int, List<int>>();
                foreach (XmlNode node in nodeList)
                {
                    int gameState = int.Parse(node.Attributes["gameState"].Value);
                    string [] strArray = node.Attributes["state"].Value.Split(',');
                    mapping.Add(gameState, new List<int>());
                    foreach (string state in strArray)
                    {
                        if (!state.Equals(string.Empty))
                            mapping[gameState].Add(int.Parse(state));
                    }
                }
				// Id 1 acts as the default: its dictionary instance is shared by every config
				// present at this point. Nodes apply in document order, so a specific id listed
				// after id 1 keeps its own mapping, while one listed before is overwritten. Ids
				// not in heroConfigs are ignored.
				if (id == 1)
				{
					foreach (HeroConfig config in heroConfigs.Values)
					{
						config.setAnimMapping(mapping);
					}
				}
				else if (heroConfigs.ContainsKey(id) )
				{
					heroConfigs[id].setAnimMapping(mapping);
				}
			}
			// Set only after every hero node has been processed, so any parse exception leaves it
			// false.
			_animMappingOK = true;
		}

        /// <summary>
        /// Inits the button unlock.
        /// </summary>
        private void InitButtonUnlock()
        {
            // Loads the button-unlock bundle and hands the parsed document to the overload below.
            AssetBundleLoader.getInstance().loadAssetBundle(BUTTONUNLOCK, (AssetBundle assetbundle) =>
            {
                XmlDocument doc = new XmlDocument();
                string a = ((TextAsset)assetbundle.Load(BUTTONUNLOCK)).text;
                doc.LoadXml(a);
                InitButtonUnlock(doc);
                doc = null;
            }, false);
        }

        /// <summary>
        /// Inits the button unlock.
        /// </summary>
        /// <param name="doc">Document.</param>
        private void InitButtonUnlock(XmlDocument doc)
        {
            // Replaces unlockConfig with a fresh ButtonUnlockConfig, and nothing from doc is
            // parsed into it.
            unlockConfig = new Utils.Unlocker.ButtonUnlockConfig();
            XmlElement root = doc.DocumentElement;
        }

		private void InitBullet(XmlDocument doc)
		{
            // Only marks the general config as loaded; doc is not read.
            _configOK = true;
		}

        private void InitSwitcher() {
            // switchConfig stays null until this callback has run, so GetSwitcherConfig can return
            // null before then.
            AssetBundleLoader.getInstance().loadAssetBundle(SWITCHCONFIG, (AssetBundle assetbundle) =>
            {
               XmlDocument doc = new XmlDocument();
               doc.LoadXml(((TextAsset)assetbundle.Load(SWITCHCONFIG)).text);
               switchConfig = new SwitcherConfig(doc);
               _isSwitcherOK = true;
            }, false);
        }

		public SwitcherConfig GetSwitcherConfig()
		{
			return switchConfig; 
		}

		public int GetHeroConfigCount()
		{
			return heroConfigs.Count;
		}

		public HeroConfig[] GetHeroConfigs()
		{
			// Returns a new array, but the HeroConfig objects in it are the ones the dictionary
			// holds, so changes to them show through. The result is null only after the
			// parameterless constructor.
			if (null != heroConfigs)
				return heroConfigs.Values.ToArray();
			return null;
		}

		/// <summary>
		/// An unknown id falls back to the config under key 1. If key 1 is also absent, the indexer
		/// throws KeyNotFoundException.
		/// </summary>
		public HeroConfig getHeroConfig(int modelID)
		{
			if (heroConfigs.ContainsKey(modelID))
			{	
				// Writes the key back as the id, because model data may add configs with their id not
				// set.
				heroConfigs[modelID].setID(modelID);
				return heroConfigs[modelID];
			}
			else
				return heroConfigs[1];
		}

        public ServerList GetServerList()
        {
            return serverList;
        }
	}
}
