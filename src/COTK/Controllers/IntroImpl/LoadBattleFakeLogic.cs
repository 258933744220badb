/*
 * Fake logic whose Act loads the arena scene through the scene manager singleton, taking no
 * parameters.
 */
using CYMEZO.Scene;
using CYMEZO.UIData;

namespace COTK.Controllers.IntroImpl
{
    public class LoadBattleFakeLogic:IFakeLogic
    {
        public LoadBattleFakeLogic()
        {
            
        }

        public void Act()
        {
           
            SceneManager.getInstence().loadScene(SceneType.ARENA);
        }
    }
}
