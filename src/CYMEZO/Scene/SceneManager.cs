/*
 * Drives scene switches through a single SceneManager. loadScene blocks reentry, shows waiting UI,
 * instantiates the scene-switcher prefab and hands it loader steps that depend on the target
 * scene. The switcher's completion callback clears the loading flag. The init callbacks recycle UI
 * caches and clear the current scene. For the farm, three steps are chained: the level load, then
 * a UI cache manager, then a FarmUIPreLoader. Each step is added to the same switcher from the
 * previous step's done callback, which is why the switcher is kept in a field.
 */
using System;
using UnityEngine;
using modelFactory;
using model;
using ui;
using CYMEZO.UIData;
using COTK.Scene;

namespace CYMEZO.Scene
{
    public class SceneManager
    {
        protected static SceneManager instence;
        GameObject switcher;


        private Boolean _isLoading = false;

        static Action cachedAction;

        public SceneManager()
        {

        }

        public static SceneManager getInstence()
        {
            if (instence == null)
            {
                instence = new SceneManager();

            }
            return instence;
        }
        public void loadScene(SceneType type)
        {
            // Ignores requests made while a switch is running; the flag clears only when the
            // switcher reports completion.
            if (_isLoading) return;
            _isLoading = true;
            GameManager.getInstance().introductionManager.IsEnable = false;
            WaitingManager.getInstance().UIWaiting(true);
            switcher = Resources.Load("prefabs/menuControl/SceneSwitcher") as GameObject;
            switcher = GameObject.Instantiate(switcher) as GameObject;
            UISceneSwitcher switcherBehaviour = switcher.GetComponent<UISceneSwitcher>();

            if (switcherBehaviour != null)
                switcherBehaviour.AddSwitchComplete(delegate
                {
                    _isLoading = false;
                });

            ISceneLoader loader = null;

            UIManager.getInstance().Initialize();
            CharacterGenerator.ClearStaticAssets();

            switch (type)
            {
                case SceneType.FARM:
                    loader = new SceneLoader(type, onLoadingInitOver, onFarmSceneLoadOver);
                    switcherBehaviour.addProgress(loader);
                    break;
                case SceneType.ARENA:
                    loader = new BattleSceneLoader(type, onLoadingInitOver, null);
                    switcherBehaviour.addProgress(loader);
                    break;
                case SceneType.LOGIN:
                    // LOGIN runs the init step at once with forceUnload true, which fully clears
                    // the UI and component caches before UI data and introductions are reset. Its
                    // loader gets no callbacks.
                    onLoadingInitOver(true);
          
                    UIDataManager.getInstance().cleanUIData();
                    GameManager.getInstance().introductionManager.Reset();
                    loader = new SceneLoader(type, null, null);
                    switcherBehaviour.addProgress(loader);
                    break;
                default:
                    UIDataManager.getInstance().cleanUIData();
                    loader = new SceneLoader(type, onLoadingInitOver, onSceneLoadOver);
                    switcherBehaviour.addProgress(loader);
                    break;
            }
        }

        private void onLoadingInitOver(object arg)
        {
            // Only a boxed true forces the full clear; the recycling steps below run in every
            // case.
            if (arg != null && arg is bool)
            {
                bool forceUnload = (bool)arg;
                if (forceUnload)
                {
                    UIManager.getInstance().clearCache(true);
                    ComponentCache.GetInstance().Clear();
                }
            }
            UIManager.getInstance().clearCache(false);         
            ComponentCache.GetInstance().RecycleAll();
            MainUIManager.getInstence().clear();
            GameManager.getInstance().cleanCurrentScene();
        }

        private void onSceneLoadOver(object arg)
        {
        }

        private void onFarmSceneLoadOver(object arg)
        {
            // Runs after the farm level load finishes; the cache manager becomes the switcher's
            // next progress step.
            UICacheManager cacheManager = new UICacheManager("uiCacheconfig");
            cacheManager.registCacheOver(onFarmSceneCacheLoadOver);
            UISceneSwitcher switcherBehaviour = switcher.GetComponent<UISceneSwitcher>();
            switcherBehaviour.addProgress(cacheManager);           
        }

        private void onFarmSceneCacheLoadOver(object arg)
        {
            //start pre load all ui by redirections.
            FarmUIPreLoader uiPreLoader = new FarmUIPreLoader(null, null);
            UISceneSwitcher switcherBehaviour = switcher.GetComponent<UISceneSwitcher>();
            switcherBehaviour.addProgress(uiPreLoader);

            // Once the switcher finishes every step, marks the NPC scene initer as loaded and
            // initialises main-menu open data.
            switcherBehaviour.AddSwitchComplete(delegate
            {
                NMainSceneIniter npcMgr = Camera.main.GetComponent<NMainSceneIniter>();
                if (npcMgr != null)
                    npcMgr.MarkLoadOver();

                UIDataManager.getInstance().getMainMenu().initOpenData();
            });
        }
    }
}
