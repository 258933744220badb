/*
 * Loads hero model settings and animation state mappings from two XML asset bundles into
 * HeroConfig objects. It then builds models for IDs froomID to toID in a row that a scrollbar
 * slides horizontally. The mapping bundle is requested only inside the model-config callback, and
 * each parser raises its flag when done. Update builds nothing until both flags are set.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using model.hero;
using modelFactory;
using utils;


	public class HeroModelConfigChecker :MonoBehaviour
	{
		/// <summary>
		/// Keyed by hero ID. InitHeroModelConfig creates the entries, and InitAnimMapping only adds
		/// mappings to entries that already exist.
		/// </summary>
		private Dictionary<int,HeroConfig>heroConfigs;
		
		public int froomID;
		public int toID;
		
		GameObject root;
		float hSliderValue;
		float max_hSliderValue;
		
		bool inited;
		bool _heroModelConfigOK;
		bool _animMappingOK;
		public static readonly string HEROMODELCONFIG="heroModelConfig1";
		public static readonly string ANIMMAPPING="heroAnimStateMapping";
		
		// Use this for initialization
		void Start ()
		{
			if (heroConfigs == null) {
				heroConfigs=new Dictionary<int, HeroConfig>();
				// The mapping bundle loads only after the model config is parsed, because
				// InitAnimMapping writes into the HeroConfig entries that parse creates.
				OBRONEX.BundleManager.AssetBundleLoader.getInstance().loadAssetBundle(HEROMODELCONFIG,(AssetBundle assetbundle)=>{
					XmlDocument heroModelConfigData = new XmlDocument();
					// A null resolver stops the XML parser from fetching external DTDs or
					// entities.
					heroModelConfigData.XmlResolver = null;
					heroModelConfigData.LoadXml (((TextAsset)(assetbundle.Load(HEROMODELCONFIG))).text);
					InitHeroModelConfig(heroModelConfigData);
					OBRONEX.BundleManager.AssetBundleLoader.getInstance().loadAssetBundle(ANIMMAPPING,(AssetBundle assetbundle1)=>{
						XmlDocument heroAnimMappingData = new XmlDocument();
						heroAnimMappingData.XmlResolver = null;
						heroAnimMappingData.LoadXml(((TextAsset)(assetbundle1.Load(ANIMMAPPING))).text);
						InitAnimMapping(heroAnimMappingData);
						heroAnimMappingData = null;
						OBRONEX.BundleManager.AssetBundleLoader.getInstance().unloadAssetBundle(ANIMMAPPING,true);
					}, false);
					heroModelConfigData = null;
					// The text is already parsed into the XmlDocument, so the bundle is unloaded
					// right after.
					OBRONEX.BundleManager.AssetBundleLoader.getInstance().unloadAssetBundle(HEROMODELCONFIG,true);
				}, false);
				
				
			}
		}
		
		private void InitHeroModelConfig(XmlDocument doc){
			Debug.Log("Start to load heroModel config");
			// Expects a configuration root with hero children, each carrying an id attribute. A
			// missing id makes the lookup null and throws.
			XmlNodeList heroModelConfigNodeList = doc.SelectSingleNode (ROOT).SelectNodes (HERO);
			int heroId = 0;
			foreach (XmlNode heroNode in heroModelConfigNodeList) {
				heroId = int.Parse (heroNode.Attributes ["id"].Value);
				// When a hero ID appears more than once, the first entry wins and later ones are
				// ignored.
				if (!heroConfigs.ContainsKey (heroId)) {
					heroConfigs.Add (heroId, new HeroConfig ());
					heroConfigs [heroId].setID (heroId);
					XmlNode heroModelNode = heroNode.SelectSingleNode (HEROMODEL);
					if (heroModelNode != null) {
						// A missing modelName is only logged. A missing size or shadowSize
						// defaults to 1, and a missing keyPosBone to an empty string.
						if (heroModelNode.Attributes ["modelName"] != null)
							heroConfigs [heroId].setModelName (heroModelNode.Attributes ["modelName"].Value);
						else
							Debug.LogError ("hero" + heroId + " no model");
						if (heroModelNode.Attributes ["size"] != null)
							heroConfigs [heroId].setSize (float.Parse (heroModelNode.Attributes ["size"].Value));
						else
							heroConfigs [heroId].setSize (1);
						if (heroModelNode.Attributes ["shadowSize"] != null)
							heroConfigs [heroId].setshadowSize (float.Parse (heroModelNode.Attributes ["shadowSize"].Value));
						else
							heroConfigs [heroId].setshadowSize (1);
						if (heroModelNode.Attributes ["keyPosBone"] != null)
							heroConfigs [heroId].setKeyPosName (heroModelNode.Attributes ["keyPosBone"].Value);
						else
							heroConfigs [heroId].setKeyPosName (string.Empty);
						if (heroModelNode.Attributes ["boneEfx"] != null) {
							// boneEfx is a semicolon list of three-part colon entries. "a:b:"
							// gives scale 1, and "a:b:2.5" gives 2.5. A two-part entry, or the
							// empty piece left by a trailing semicolon, logs a warning and is
							// skipped.
							string[] _s = heroModelNode.Attributes ["boneEfx"].Value.Split (';');
							foreach (string _s_1 in _s) {
								
								string[] _s1 = _s_1.Split (':');
								if (_s1.Length == 3) {
									if (_s1 [2].Equals (string.Empty)) {
										heroConfigs [heroId].addBonesEfx (_s1 [0], _s1 [1], 1f);
									} else {
										heroConfigs [heroId].addBonesEfx (_s1 [0], _s1 [1], float.Parse (_s1 [2]));
									}
								} else {
									Debug.LogWarning (heroId + " boneEfx wrong");
								}
							}
						}
						// Material names are kept in document order. A mat node without a name
						// attribute throws.
						XmlNodeList matNodeList = heroModelNode.SelectNodes (MAT);
						List<string> s = new List<string> ();
						foreach (XmlNode matNode in matNodeList) {
							s.Add (matNode.Attributes ["name"].Value);
						}
						heroConfigs [heroId].setMats (s);
						XmlNodeList resourceNodeList = heroModelNode.SelectNodes (RESOURCE);
						// The array has one slot per resource node, and each node's state
						// attribute is its index. Unused indices stay null. A state at or past the
						// count is logged and skipped.
						HeroAnimInfo[] his = new HeroAnimInfo[resourceNodeList.Count];
						foreach (XmlNode resourceNode in resourceNodeList) {
							int i = int.Parse (resourceNode.Attributes ["state"].Value);
							HeroAnimInfo hai = new HeroAnimInfo ();
							hai.animName = resourceNode.Attributes ["animName"].Value;
							// playerId is read as an integer and cast directly to the enum.
							hai.playerId = (HeroAnimPlayerType)(int.Parse (resourceNode.Attributes ["playerId"].Value));
							// Turn values are parsed as floats and truncated, so "3.7" becomes 3.
							// When absent, totalTurn defaults to 5 and attackTurn and keyTurn to
							// -1.
							if (resourceNode.Attributes [TOTALTURN] != null)
								hai.totalTurn = (int)float.Parse (resourceNode.Attributes [TOTALTURN].Value);
							else
								hai.totalTurn = 5;
							if (resourceNode.Attributes [ATTACKTURN] != null)
								hai.attackTurn = (int)float.Parse (resourceNode.Attributes [ATTACKTURN].Value);
							else
								hai.attackTurn = -1;
							if (resourceNode.Attributes [KEYTURN] != null)
								hai.KeyTurn = (int)float.Parse (resourceNode.Attributes [KEYTURN].Value);
							else
								hai.KeyTurn = -1;
							if (resourceNode.Attributes ["fxName"] != null)
								hai.fxName = resourceNode.Attributes ["fxName"].Value;
							else
								hai.fxName = string.Empty;
							
							if (i >= his.Length) {
								Debug.Log (heroId);
								continue;
							}
							his [i] = hai;
						}
						heroConfigs [heroId].setAnim (his);
					}
					heroModelNode = null;
				}
			}
			
			heroModelConfigNodeList = null;
			_heroModelConfigOK = true;
		}
		
		private void InitAnimMapping(XmlDocument heroAnimMappingData) {
			// Each mapping turns a gameState into the list of states given as comma-separated
			// numbers. Empty pieces are skipped, so "1,,2" gives [1, 2]. A repeated gameState
			// within one hero throws from Dictionary.Add.
			XmlNodeList heroAnimMappingNodeList = heroAnimMappingData.SelectSingleNode (ROOT).SelectNodes (HERO);
			int heroId = 0;
			foreach(XmlNode heroNode in heroAnimMappingNodeList){
				
				heroId = int.Parse (heroNode.Attributes ["id"].Value);
				XmlNodeList animMappingList = heroNode.SelectNodes ("mapping");
				Dictionary<int, List<int>> gamestate2State = new Dictionary<int, List<int>> ();
				foreach (XmlNode animMapping in animMappingList) {
					int i = int.Parse (animMapping.Attributes ["gameState"].Value);
					string[] ss = animMapping.Attributes ["state"].Value.Split(',');
					gamestate2State.Add (i, new List<int> ());
					foreach(string s in ss){
						if(!s.Equals(string.Empty))
						gamestate2State[i].Add(int.Parse(s));
					}
				}
				// Hero 1's mapping is given to every loaded config as a shared dictionary
				// instance. A later hero entry replaces it for its own ID, but an entry that comes
				// before hero 1 is overwritten.
				if (heroId == 1) {
					foreach (HeroConfig heroConfig in heroConfigs.Values) {
						heroConfig.setAnimMapping (gamestate2State);
					}			
				} else {
					// Mappings for IDs with no model config are dropped.
					if(heroConfigs.ContainsKey(heroId))
						heroConfigs[heroId].setAnimMapping (gamestate2State);
				}
			}
			
			_animMappingOK = true;
		}
		
		private readonly string ROOT="configuration";
		private readonly string HERO="hero";
		private readonly string HEROMODEL="heroModel";
		private readonly string PART="part";
		private readonly string MAT="mat";
		private readonly string KEYTURN="keyTurn";
		private readonly string TOTALTURN="totalTurn";
		private readonly string ATTACKTURN="attackTurn";
		private readonly string RESOURCE="resource";

		// Update is called once per frame
		void Update ()
		{
			// Both parse flags must be set. An exception inside either loader callback leaves its
			// flag false, and the row is never built.
			if (!inited&&heroConfigs!=null&&_heroModelConfigOK&&_animMappingOK) {
				inited = true;
				root = new GameObject ();
				root.transform.position = Vector3.zero;
				root.transform.parent = Camera.main.transform;
				Dictionary<int, int> times = new Dictionary<int, int> ();
				for (int i = froomID; i <= toID; i++) {
					if (heroConfigs.ContainsKey (i)) {
								NMainUnitFactory f = new NMainUnitFactory ();
								Transform t = f.createHero (heroConfigs [i],root.transform);
								// Same spacing as the other checkers: 0.5 per ID offset from
								// froomID.
								t.localPosition = new Vector3 (1f * (i - froomID) * .5f, 0, 0);
					}
				}
				max_hSliderValue = (float)0.5 * (toID-froomID+1);		
				hSliderValue = max_hSliderValue;
			}
			if (root != null) {
				root.transform.position = new Vector3 (hSliderValue - max_hSliderValue, 0, 0);
			}
		}
		void OnGUI ()
		{
			if (inited) {
				hSliderValue = GUI.HorizontalScrollbar (new Rect(20,Screen.height-20,Screen.width-40,40), hSliderValue, .25f, 0.0f, max_hSliderValue);
			}
		}
	}
