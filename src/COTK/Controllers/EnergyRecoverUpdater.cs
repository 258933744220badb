/*
 * Runs a five-second interval timer on Time.time. The constructor looks up the FarmMenuControl
 * object and starts the clock. Each act call checks whether the interval has passed and, while
 * isRunning is set, reads the local gamer from LocalCache.
 */
using UnityEngine;

using model;

namespace COTK.Controllers
{
    public class EnergyRecoverUpdater : IBehavior
    {

        private const float TILL_TIME = 5.0f;
        GameObject fmObj;
        float lastTime;
        bool isRunning;

        public EnergyRecoverUpdater()
        {
            fmObj = GameObject.Find("FarmMenuControl");
            lastTime = Time.time;
            isRunning = true;
        }

        public void act()
        {
            if (Time.time - lastTime > TILL_TIME)
            {
                // The timer restarts before the isRunning check, so intervals keep advancing even
                // while the updater is not running.
                lastTime = Time.time;
                if (!isRunning)
                {
                    return;
                }
                LocalGamer gamer = LocalCache.Gamer;
            }
        }

    }
}
