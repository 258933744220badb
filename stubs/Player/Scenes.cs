// Stand-in for Unity's scene files: the four scenes of the game's build (CYMEZO.Scene.SceneType), each
// built from blank placeholders that carry the scene's real components, as the scenes place them.
using System.Collections.Generic;
using UnityEngine;
using COTK.Game;
using CYMEZO.Scene;
using CYMEZO.Utils;

namespace Player
{
    public static class Scenes
    {
        // The tags and names the code finds the scene's objects by.
        const string MAIN_CAMERA_TAG = "MainCamera";
        const string UIROOT_TAG = "UIROOT";
        const string UIROOT = "UIRoot";
        const string UICAMERA = "UICamera";
        const string ANCHOR_CENTER = "Anchor center";

        // The size of Unity's plane, the ARENA scene's ground.
        const float PLANE_SIZE = 10f;

        // How long a battle result dialog takes to open.
        const float DIALOG_OPEN_SECONDS = 0.2f;

        // NMainSceneIniter.points: one per slot of a formation (FormationSource.SlotList).
        const int HERO_POINTS = 5;

        // The lanes of the line battle (FlagManager keeps a side's flag for each of three).
        const int FLAG_SLOTS = 3;

        static readonly Dictionary<string, string> LOCKED_BUTTONS = new Dictionary<string, string>
        {
            { "btn1Arena", "onArenaClick" }, { "btn4Legend", "onLegendClick" }, { "btn4Tower", "onTowerClick" },
        };

        // Advances the effects and skills each frame; the scenes carry it, and the class is internal to the game.
        static readonly System.Type EFFECTS_UPDATER = typeof(ClientModule).Assembly.GetType("EffetsUpdater");

        // The root objects of the scene being built; they wake together once it is complete.
        static readonly List<GameObject> roots = new List<GameObject>();

        public static void Register()
        {
            // ComponentCache tags each icon it makes with the key of its pool when the icon has no CacheKeyHolder.
            Engine.AddedByTheGame.Add(typeof(ui.CacheKeyHolder));
            Engine.RegisterScene((int)SceneType.PREPARE, BuildPrepare);
            Engine.RegisterScene((int)SceneType.LOGIN, BuildLogin);
            Engine.RegisterScene((int)SceneType.FARM, BuildFarm);
            Engine.RegisterScene((int)SceneType.ARENA, BuildArena);
        }

        static void BuildPrepare()
        {
            Root("ScenePreparer").AddComponent<ScenePreparer>();
            Wake();
        }

        static void BuildLogin()
        {
            Transform anchor = UI();
            Child(anchor, "GameIniter").AddComponent<GameIniter>();
            Child(anchor, "LoginMenuBehavior").AddComponent<LoginMenuBehavior>();
            Root("ClientModule").AddComponent<ClientModule>();
            Root("SigProtector").AddComponent<SigProtector>();
            Root("MessageBoxManager").AddComponent<MessageBoxManager>();
            Wake();
        }

        static void BuildFarm()
        {
            Transform anchor = UI();
            GameObject camera = MainCamera();
            camera.AddComponent<GlobalListener>();
            NMainSceneIniter initer = camera.AddComponent<NMainSceneIniter>();
            initer.points = new GameObject[HERO_POINTS];
            for (int i = 0; i < HERO_POINTS; i++)
            {
                initer.points[i] = Child(camera.transform, "point" + i);
            }
            camera.AddComponent<PayHandler>();
            camera.AddComponent(EFFECTS_UPDATER);

            // The main city's menu: FarmUIManager with its village panel (found by name too).
            GameObject menu = Child(anchor, "FarmMenuControl");
            FarmUIManager farm = menu.AddComponent<FarmUIManager>();
            farm.village.gameObject.name = "villagePanel";
            // The village's buttons that data/'s buttonunlock names: each sends its UIVillage click, and its
            // ButtonUnlocker turns a tap into the lock message while the gamer's level is short.
            foreach (KeyValuePair<string, string> button in LOCKED_BUTTONS)
            {
                GameObject go = Child(farm.village.transform, button.Key);
                UIButtonMessage message = go.AddComponent<UIButtonMessage>();
                message.target = farm.village.gameObject;
                message.functionName = button.Value;
                go.AddComponent<UISprite>();
                go.AddComponent<Utils.Unlocker.ButtonUnlocker>();
            }
            // The battle map's button, where data/'s tutorial points its focus: its tap sends UIVillage.onBattleClick.
            UIButtonMessage battle = Child(farm.village.transform, "btnBattle").AddComponent<UIButtonMessage>();
            battle.target = farm.village.gameObject;
            battle.functionName = "onBattleClick";
            Wake();
        }

        static void BuildArena()
        {
            UI();
            GameObject camera = MainCamera();
            camera.AddComponent<BattleEnvironment>();
            camera.AddComponent(EFFECTS_UPDATER);
            ArenaIniter initer = camera.AddComponent<ArenaIniter>();
            initer.plane.name = model.GameConstants.PLANE_MGR;
            // The battle field's ground, whose collider's bounds BattleManager lays its grid over: Unity's plane.
            initer.plane.AddComponent<BoxCollider>().size = new Vector3(PLANE_SIZE, 0f, PLANE_SIZE);
            // The arena's "next wave" trigger shows once a wave is won (UIArena.SetNextTriVisible).
            initer.arenaUI.nextObj.SetActive(false);
            // The win dialog of UIPrefabs: its opening tween ends in OnOpenComplete, which starts its stars, and its
            // rewards slide in (waitSlide) before its OK is taken.
            UIBattleWin win = initer.uiprefabs.winDialog;
            TweenScale open = win.gameObject.AddComponent<TweenScale>();
            open.from = Vector3.zero;
            open.to = Vector3.one;
            open.duration = DIALOG_OPEN_SECONDS;
            open.onFinished.Add(new EventDelegate(win, "OnOpenComplete"));
            win.rewardsList = Child(win.transform, "rewardsList").AddComponent<UIRewardsList>();
            win.rewardsList.waitSlide = true;
            // The PVP battle's flag slots, one a lane: a side wins with more than half of them (InPVPState).
            initer.flagManager.flagSlots = new GameObject[FLAG_SLOTS];
            for (int i = 0; i < FLAG_SLOTS; i++)
            {
                initer.flagManager.flagSlots[i] = Child(initer.flagManager.transform, "flagSlot" + i);
            }
            Wake();
        }

        /// <summary>
        /// NGUI's root, UI camera and centre anchor, as every screen of the game has them; gives the anchor.
        /// Made first, as the other objects find the UI camera by its tag when they wake.
        /// </summary>
        static Transform UI()
        {
            GameObject root = Root(UIROOT);
            root.tag = UIROOT_TAG;
            root.AddComponent<UIRoot>();
            GameObject camera = Child(root.transform, UICAMERA);
            camera.tag = TagConstants.UICAM_TAG;
            camera.AddComponent<Camera>();
            camera.AddComponent<UICamera>();
            GameObject anchor = Child(camera.transform, ANCHOR_CENTER);
            anchor.AddComponent<UIAnchor>();
            return anchor.transform;
        }

        static GameObject MainCamera()
        {
            GameObject camera = Root("Main Camera");
            camera.tag = MAIN_CAMERA_TAG;
            camera.AddComponent<Camera>();
            return camera;
        }

        /// <summary>
        /// A root of the scene, asleep until Wake, so that no Awake runs before the whole scene is there.
        /// </summary>
        static GameObject Root(string name)
        {
            GameObject go = Engine.MakePlaceholder(name);
            go.SetActive(false);
            roots.Add(go);
            return go;
        }

        static GameObject Child(Transform parent, string name)
        {
            GameObject go = Engine.MakePlaceholder(name);
            go.transform.parent = parent;
            return go;
        }

        /// <summary>
        /// Wakes the scene's roots in the order they were made.
        /// </summary>
        static void Wake()
        {
            foreach (GameObject go in roots)
            {
                go.SetActive(true);
            }
            roots.Clear();
        }
    }
}
