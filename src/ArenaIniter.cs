/*
 * Sets up a battle scene in a chain of callbacks. Start fits the main camera to the screen's
 * aspect ratio, starts the battle music and asks IconUtil to prepare assets. When they are ready,
 * OnIconPrepared loads the scene's asset bundle, and OnSceneLoaded places the scene and builds the
 * BattleManager with its two fury recorders. BattleManager.Init then calls back OnInstOver, which
 * starts the battle, possibly after an introduction step. IsReady reports true only once both the
 * icon step and the init step have finished.
 */
using UnityEngine;
using OBRONEX.BundleManager;
using COTK.Factory;
using model;
using model.fury;
using COTK.Models;
using COTK.IntroImpl;
using COTK.Helpers;
using utils;
using CYMEZO.Game;
using COTK.Controllers;
using COTK.Controllers.LineBattle;

public class ArenaIniter : MonoBehaviour {
    public SkillBar skillBar;
    public UIArena arenaUI;
    public GameObject plane;
    public GameObject scene;
    public FlagManager flagManager;

    /// <summary>
    /// Set only by OnInstOver; together with iconPrepared it drives IsReady.
    /// </summary>
    private bool initOver = false;
    private bool iconPrepared = false;
    private BattleManager btlManager;
    /// <summary>
    /// ORTH, POS and SCREEN_RATE are index-aligned: the aspect-ratio bucket chosen in Start selects
    /// one entry from each array.
    /// </summary>
    private static readonly float[] ORTH = new[] {1.72f, 1.5f };
    private static readonly Vector3[] POS = new[] { new Vector3(0, 16.12037f, -27.59504f), new Vector3(0, 16.2791f, -27.67661f) };
    private static readonly float MIS_RANGE = 0.05f;
    /// <summary>
    /// Thresholds are lowered by MIS_RANGE so that ratios slightly below 4:3 or 1.6 still count as
    /// those ratios.
    /// </summary>
    private static readonly float[] SCREEN_RATE = new[] { 4.0f / 3.0f - MIS_RANGE, 1.6f - MIS_RANGE };
    private static readonly string MAP_PREFIX = "map";
    public UIPrefabs uiprefabs;
    public UIAnchor center;

    private HeroController[] atkerController;
    private HeroController[] deferController;
    private bool isSkill;

    private void OnInstOver() {
        Debug.Log("init over");
        this.initOver = true;
        GameManager.getInstance().introductionManager.IsEnable = true;
        // When the ON_BATTLE intro step applies, the battle is held until that step ends. The
        // callback then switches to BATTLING, restores the environment and advances the intro
        // again.
        if (GameManager.getInstance().introductionManager.UpdateIntro(IntroductionConstants.ON_BATTLE)) {
            this.btlManager.battleEnvironment.Pause(false);
            GameManager.getInstance().introductionManager.SetOnCurrentStepOver(() => {
                this.btlManager.changeState(GameBattleState.BATTLING);
                this.btlManager.battleEnvironment.Restore();
                GameManager.getInstance().introductionManager.UpdateIntro(IntroductionConstants.ON_BATTLE);
            });
        } else {
            this.btlManager.changeState(GameBattleState.BATTLING);
        }
        AppDelegate.RestoreSignal();
    }

    private void EnterBattle() {
    }

    private int completeCount;
    /// <summary>
    /// Called by IconUtil.PrepareAssets from Start, so the scene bundle is requested only after the
    /// icons are ready.
    /// </summary>
    private void OnIconPrepared() {
        Debug.Log("iconPrepared");
        this.iconPrepared = true;
        AssetBundleLoader.getInstance().loadAssetBundle(LocalCache.battleData.sceneName, OnSceneLoaded);
    }

    private void OnSceneLoaded(AssetBundle bundle) {
        if (LocalCache.battleData != null) {
            // Battle data is saved only for story and legend battles that are not tutorials.
            if (LocalCache.battleData.battleType == BattleMode.BATTLE_NEWSTORY ||
                LocalCache.battleData.battleType == BattleMode.BATTLE_LEGEND) {
                if (!LocalCache.battleData.IsTutorial){
                    BattleDataHelper.Save(LocalCache.battleData);
                }
            }
        }
        Debug.Log(LocalCache.battleData.sceneName);
        GameObject sceneObj = Instantiate(bundle.mainAsset) as GameObject;
        if (sceneObj == null) {
            Debug.Log(LocalCache.battleData.sceneName);
        }
        AssetBundleLoader.getInstance().unloadAssetBundle(LocalCache.battleData.sceneName);
        TransformHelper.ReloadMaterial(sceneObj.transform, bundle);
        sceneObj.transform.parent = this.scene.transform;
        sceneObj.transform.localPosition = Vector3.zero;
        
        // Only the attacker recorder reports changes to the skill bar; the defender recorder has
        // no callback.
        FuryRecorder attackerFuryRecorder = new FuryRecorder(this.skillBar.OnFuryChanged, LocalCache.battleData);
        FuryRecorder deffendFuryRecorder = new FuryRecorder(null, LocalCache.battleData);
        this.skillBar.furyRecorder = attackerFuryRecorder;
        this.btlManager = new BattleManager(BattleConstants.MAP_WIDTH, BattleConstants.MAP_HEIGHT, 
        	   this.transform.GetComponent<BattleEnvironment>(), new BattleResultUIManager(uiprefabs, center),
               this.arenaUI, this.flagManager, this.plane.transform, sceneObj.transform, attackerFuryRecorder, deffendFuryRecorder, skillBar);
        GameManager.getInstance().battleManager = btlManager;
        // Each mode uses a different Init form. Story and legend pass the full map list. PVP
        // passes the first defender wave list and no map. Tower passes an empty defender WaveList
        // and the first map. Any other battle type calls no Init, so OnInstOver is never invoked
        // from here and IsReady stays false.
        if (LocalCache.battleData.battleType == BattleMode.BATTLE_NEWSTORY ||
            LocalCache.battleData.battleType == BattleMode.BATTLE_LEGEND) {
            this.btlManager.Init(LocalCache.battleData.attackerWaveList,
            	  LocalCache.battleData.battleMaps, this.OnInstOver);
        } else if (LocalCache.battleData.battleType == BattleMode.BATTLE_PVP) {
            this.btlManager.Init(LocalCache.battleData.attackerWaveList, 
	           LocalCache.battleData.defencerWaveList[0], null, this.OnInstOver,
               BattleMode.BATTLE_PVP);
        } else if (LocalCache.battleData.battleType == BattleMode.BATTLE_TOWER) {
            this.btlManager.Init(LocalCache.battleData.attackerWaveList, 
	           new WaveList(), LocalCache.battleData.battleMaps[0], this.OnInstOver, BattleMode.BATTLE_TOWER);
        }
        this.btlManager.SetFuryRecorder(skillBar.furyRecorder, GameSide.attacker);
    }

    private void Start() {
        Debug.Log("start");
        QualitySettings.antiAliasing = 0;
        StatusLabelCacher.CacheLabels();
        AudioManager.getInstance().Play(AudioConstants.MUSIC_BATTLE, true);
        Debug.Log("clear cache");
        IconUtil.getInstance().clearCache();

        // Worked example: 1024x768 gives 1.333, which is below SCREEN_RATE[1] (1.55), so index
        // stays 0. 1920x1080 gives 1.778, so index becomes 1.
        float rate = (float)Screen.width / (float)Screen.height;

        int index = 0;
        // The loop starts at 1 because index 0 is the fallback; SCREEN_RATE[0] is never compared.
        for (int i = 1; i < SCREEN_RATE.Length; i++) {
            if (rate < SCREEN_RATE[i]) {
                break;
            }
            index = i;
        }
        Camera.main.transform.position = POS[index];
        Camera.main.orthographicSize = ORTH[index];
        this.isSkill = false;
        TimeConstants.initDatas();
        flagManager.SetBattleMode(LocalCache.battleData.battleType);
        Debug.Log(LocalCache.battleData.sceneName);
        // Starts the callback chain that leads to OnIconPrepared, then OnSceneLoaded, then
        // OnInstOver.
        IconUtil.getInstance().PrepareAssets(this.OnIconPrepared);
    }

    public bool IsReady() {
        return this.initOver && this.iconPrepared;
    }
}
