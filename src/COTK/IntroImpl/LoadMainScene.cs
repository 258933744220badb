/*
 * Loads the farm scene and reports finished on the first act only; the sceneLoaded flag makes
 * later calls do nothing.
 */
using CYMEZO.Scene;
using CYMEZO.UIData;
using OBRONEX.IntroSystem;

namespace COTK.IntroImpl
{
    public class LoadMainScene : IAction
    {
        private bool sceneLoaded = false;

        public LoadMainScene() { }


        public void act()
        {
            if (!sceneLoaded)
            {
                sceneLoaded = true;
                SceneManager.getInstence().loadScene(SceneType.FARM);
                model.GameManager.getInstance().introductionManager.OnActionFinished(this);
            }

        }

    }
}
