/*
 * Scrolls the battle view sideways to the next scene. enterState clones the front layer one
 * frontDistance further along, shifts the battle plane by moveDistance and records the camera
 * position, and Update slides the camera and background toward a target moveDistance ahead. Once
 * within NEAR_RANGE, Update caches status labels and tells BattleManager to enter BATTLING.
 * exitState then snaps the camera back to its recorded position and moves the background, all
 * fronts and the plane by the same offset, so the view looks unchanged while world coordinates
 * return to where they started.
 */
using model;
using System.Collections.Generic;
using UnityEngine;

namespace COTK.Controllers.LineBattle
{
    public class SwitchSceneState : IBattleManagerState
    {
        const float SPEED_COEF = 0.2f;

        Transform sceneRoot;
        Transform bg;
        Transform front;
        float moveSpeed;
        float moveDistance;
        Vector3 targetPos;

        Transform currentFront;
        Transform nextFront;
        Vector3 frontDistance;
        Transform plane;
        IBattleUnit[,] atkerCache;
        BattleManager battleManager;
        Vector3 cameraOrgPos;

        string BACKGROUND = "bigBG";
        string FRONTSCENE = "frontScene";

        readonly float NEAR_RANGE = 0.01f;

        /// <summary>
        /// Every front that has scrolled past; each exitState appends the current one and moves all
        /// of them.
        /// </summary>
        List<Transform> previousScene = new List<Transform>();

        /// <summary>
        /// targetPos is fixed here from the camera's position at construction; frontDistance keeps
        /// only the x offset between the front layer and the next-scene marker.
        /// </summary>
        public SwitchSceneState(BattleManager battleMgr, Transform sceneRoot, Transform plane, IBattleUnit[,] atkerCache, float moveDistance, float speed = 0.16f)
        {
            this.sceneRoot = sceneRoot;
            SceneHolder sceneHolder = sceneRoot.GetComponent<SceneHolder>();

            this.bg = sceneHolder.background.transform;
            this.front = sceneHolder.frontScene.transform;
            this.moveSpeed = speed;
            this.moveDistance = moveDistance;
            this.targetPos = Camera.main.transform.position + new Vector3(moveDistance, 0, 0);
            this.currentFront = this.front;
            frontDistance = sceneHolder.nextScenePos.transform.position - sceneHolder.frontScene.transform.position;
            frontDistance.y = 0;
            frontDistance.z = 0;
            this.plane = plane;
            this.atkerCache = atkerCache;
            battleManager = battleMgr;
        }


        public void Update()
        {
            // Steps are moveSpeed world units per Update call, and the last step is clipped to
            // what remains, e.g. 0.1 left with speed 0.16 moves exactly 0.1.
            Vector3 dis = targetPos - Camera.main.transform.position;
            Vector3 move = moveSpeed * dis.normalized;

            if (move.magnitude > dis.magnitude)
            {
                move = dis;
            }

            Camera.main.transform.Translate(move);
            bg.Translate(move);

            //粗略计算平面播放完毕
            if (dis.magnitude < NEAR_RANGE)
            {
                StatusLabelCacher.CacheLabels();
                battleManager.changeState(GameBattleState.BATTLING);
            }
        }

        public void enterState()
        {
            //克隆前景
            nextFront = (GameObject.Instantiate(currentFront.gameObject) as GameObject).transform;
            nextFront.parent = currentFront.parent;
            nextFront.rotation = currentFront.rotation;
            nextFront.position = currentFront.position + frontDistance;

            //移动平面
            battleManager.getPlane().position += new Vector3(moveDistance, 0, 0);
            battleManager.getPlane().gameObject.SetActive(true);

            cameraOrgPos = Camera.main.transform.position;
        }

        public void exitState()
        {
            //还原摄像机
            Vector3 cur = Camera.main.transform.position;
            Camera.main.transform.position = cameraOrgPos;
            Vector3 dis = cameraOrgPos - cur;
            //移动背景
            bg.Translate(dis);
            //将之前前景加入回收队列
            previousScene.Add(currentFront);
            //移动前景
            foreach (Transform t in previousScene)
            {
                t.Translate(dis);
            }

            nextFront.Translate(dis);

            // The clone becomes the front that the next switch copies.
            currentFront = nextFront;

            //固定battleplane
            Vector3 pos = battleManager.getPlane().position;
            // Returns plane x to 0 after enterState moved it by moveDistance.
            pos.x = 0;
            battleManager.getPlane().position = pos;
        }
    }
}
