/*
 * Shows a sequence of prefabs one after another under a parent object, each for its own number of
 * seconds. For as long as the effect lives, the scene's "UICamera" depth is raised to 100.
 * loadNextTarget does one step: it destroys the current instance and then spawns the next path or,
 * after the last one, asks the effect manager for removal. onEffect calls it whenever the current
 * period has run out.
 */
using UnityEngine;
using model;
using System.Collections.Generic;

namespace efx
{
    public class ShowImageEffect : IGameEfx
    {
        Transform target;
        GameObject parent;
        float lastTime; 
        List<float> period;
        List<string> path;
        int totalTurn;
        int currentTurn;
        float totalTime;
        Texture tex;
        Camera uiCam;
        float orgDepth;
        //调整image的深度值，保证目标显示正常

        public ShowImageEffect(GameObject parent,List<string> path, List<float> period)
        {
            this.parent = parent;
            this.path = path;
            this.period = period;
            this.totalTurn = this.path.Count;
            this.currentTurn = 0;
            // An empty path list makes this call request removal from inside the constructor.
            loadNextTarget();
            lastTime = Time.time;
            GameObject uiCamObj = GameObject.Find("UICamera");
            if (uiCamObj!=null)
            {
                uiCam = uiCamObj.GetComponent<Camera>();
                if (uiCam!=null)
                {
                    orgDepth = uiCam.depth;
                    // The old depth is saved so onDestoryed can put it back.
                    uiCam.depth = 100;
                }
            }
        }

        public Transform getTarget() {
            return target;
        }

        public void loadNextTarget() { 
            //销毁贴图
            if(target!=null)
                Object.Destroy(target.gameObject);
            if(tex!=null)
                Resources.UnloadAsset(tex);
            if (currentTurn >= totalTurn)
            {
                GameManager.getInstance().getEfxManager().removeEfx(this);
            }
            else
            {
                target = (Object.Instantiate(Resources.Load(path[currentTurn])) as GameObject).transform;
                target.transform.parent = parent.transform;
                target.transform.localPosition = new Vector3(0, -5, -55.5f);
                // period is indexed at the same position as path, so it needs at least as many
                // entries.
                totalTime = period[currentTurn];
                currentTurn++;
            }
        }

        public override void onEffect()
        {
            if (target == null)
            {
                GameManager.getInstance().getEfxManager().removeEfx(this);
                return;
            }

            // Periods count from the previous swap: with periods {1, 2}, the second prefab appears
            // just after 1 s and removal is requested just after 3 s.
            if (Time.time - lastTime > totalTime)
            {
                loadNextTarget();
                lastTime = Time.time;
            }
        }

        public override void onDestoryed()
        {
            if (uiCam != null)
            {
                uiCam.depth = orgDepth;
            }
            if(target!=null)
                Object.Destroy(target.gameObject);
            Resources.UnloadUnusedAssets();
        }
    }
}
