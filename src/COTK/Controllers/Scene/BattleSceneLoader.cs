/*
 * Loads a battle scene asynchronously, using the SceneType value as the build index, and reports
 * progress from 0 to 100. Start must run before Update, which reads asyncOp; Start also fires
 * initDone once loading begins. When the load finishes, Update finds the ArenaIniter on the main
 * camera. isDone then fires loadDone a single time and stays false until that initer reports
 * ready.
 */
using COTK.Controllers;
using UnityEngine;
using CYMEZO.Scene;

namespace COTK.Controllers.Scene
{
    public class BattleSceneLoader : ISceneLoader
    {
        private static readonly int _totalProgress = 100;

        private SceneType toLoad;
        private AsyncOperation asyncOp;
        private bool loadedOver;
        private ArenaIniter arenaIniter;
        private bool started;
        private int _currentProgress;
        private OnEvent initDone;
        private OnEvent loadDone;

        public BattleSceneLoader(SceneType toLoad,OnEvent initDone,OnEvent loadDone) {
            this.toLoad = toLoad;
            loadedOver = false;
            started = false;
            this._currentProgress = 0;
            this.initDone = initDone;
            this.loadDone = loadDone;
        }

        public void Start()
        {
            asyncOp = Application.LoadLevelAsync((int)toLoad);
            started = true;
            if (initDone != null)
            {
                initDone(null);
            }
        }

        public void Update()
        {
            if (!loadedOver && asyncOp.progress == 1.0 && asyncOp.isDone)
            {
                loadedOver = true;
                arenaIniter = Camera.main.GetComponent<ArenaIniter>();
            }
            else if (asyncOp != null)
            {
                // Progress 0.9 becomes 90; once loadedOver is set, this value is no longer
                // updated.
                _currentProgress = (int)(asyncOp.progress * _totalProgress);
            }
        }

        public int currentProgress()
        {
            return _currentProgress;
        }

        public int totalProgress()
        {
            return _totalProgress;
        }
        
        public bool isDone()
        {
            if(arenaIniter != null)
            {
                if (loadDone != null) {
                    loadDone(null);
                    // Cleared so later isDone polls do not fire it again.
                    loadDone = null;
                }
                return arenaIniter.IsReady();
            }

            return false;
        }
        
        public bool isStart()
        {
            return started;
        }
    }
}
