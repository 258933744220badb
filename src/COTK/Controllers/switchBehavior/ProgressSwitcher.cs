/*
 * Runs a scene switch behind a loading screen. The constructor places a loading prefab in front of
 * the given parent and finds a progress bar. onEnter clears the current scene, turns off the other
 * cameras and starts loading the scene by index asynchronously, and onUpdate then drives the bar
 * and the hand-off. Once loading reaches 1, onUpdate either blanks the other enabled cameras after
 * the UI manager has loaded, or calls the callback while ready is set. onExit restores the saved
 * culling masks and destroys the loading prefab.
 */
using UnityEngine;
using model;
using System;
using System.Collections.Generic;

namespace COTK.Controllers.switchBehavior
{
    /// <summary>
    /// Scene switcher that shows a loading prefab in front of the parent camera while the scene
    /// loads asynchronously.
    /// </summary>
    public class ProgressSwitcher : ISwitcher
    {
        private const string LOADING = "prefabs/loadingPrefab";
        private int sceneToLoad;
        private AsyncOperation async;
        private Transform trans;
        private Transform loadingInd;
        private SwitchCallback callback;
        private object callBackData;
        private bool isReady;
        private bool isOver;
	    private bool bundleInited;
        /// <summary>
        /// Holds each camera's culling mask from before onUpdate set it to 0, so that onExit can
        /// put it back.
        /// </summary>
        private Dictionary<Camera, int> defaultMask;

        private long timeRecord;

        public ProgressSwitcher(int sceneToLoad,Transform parent)
        {
            this.sceneToLoad = sceneToLoad;
            trans = ((GameObject)GameObject.Instantiate(Resources.Load(LOADING))).transform;
            trans.parent = parent;
            // The loading view sits 5 units in front of the parent.
            trans.localPosition = Vector3.forward * 5;

            // An object named UILoadingPos must exist when the switcher is built, because its
            // transform is read straight from the result of the lookup.
            loadingInd = GameObject.Find("UILoadingPos").transform;

            callBackData = null;
            isReady = false;
            isOver = false;
	        bundleInited = false;
            defaultMask = new Dictionary<Camera, int>();
        }
        #region ISwitcher 成员

        public void onEnter()
        {

            timeRecord = DateTime.Now.Ticks;
            GameManager.getInstance().cleanCurrentScene();
            Camera[] cameras = Camera.allCameras;
            foreach (Camera camera in cameras)
            {
                // Every camera except the loading prefab's parent camera is turned off so only the
                // loading screen renders.
                if (camera.transform != trans.parent)
                {
                    camera.enabled = false;
                }
            }

            // onUpdate reads async, so onEnter must run before the first onUpdate.
            async = Application.LoadLevelAsync(sceneToLoad);
	        bundleInited = false;
            
            // 设置UI加载
            global::ui.UIManager ui = global::ui.UIManager.getInstance();
        }

        public void onUpdate()
        {
              // Progress runs from 0 to 1 and scales the bar along x; at 0.5 the bar is shown at
              // half width.
              float p = async.progress;


            // 显示进度
            if (p <= 1f &&loadingInd != null)
            {
                loadingInd.transform.localScale = new Vector3(p, 1f, 1f);
            }

            // The branches exclude each other, so the first update that reaches 1 only sets
            // bundleInited, and the callback or masking starts on a later update.
            if (p >= 1f && !this.bundleInited)
            {
                this.bundleInited = true;
            }
            else if (p >= 1f && isReady)
            {
                // While isReady is true and loading is done, the callback runs on every update
                // with the data given to setCallbackData.
                if (callback != null)
                {
                    callback(callBackData);
                }
            }
            else if (async.progress >= 1f && !isOver &&global::ui.UIManager.getInstance().isLoaded)
            {
                // 上层显示关闭
                Camera[] cameras = Camera.allCameras;
                foreach (Camera camera in cameras)
                {
                    // This branch runs only while isReady is false; a mask of 0 makes the camera
                    // render nothing.
                    if (camera.transform != trans.parent && camera.enabled)
                    {
                        if (!defaultMask.ContainsKey(camera))
                        {
                            defaultMask.Add(camera, camera.cullingMask);
                        }
                        camera.cullingMask = 0;
                    }
                }
                // isOver keeps the masks from being saved and zeroed more than once.
                isOver = true;
            }
        }

        public void onExit()
        {
            Camera[] cameras = Camera.allCameras;
            foreach (Camera camera in cameras)
            {
                // Only cameras whose masks were saved get them back; cameras created by the new
                // scene are left alone.
                if (camera != null && trans != null && camera.transform != trans.parent && defaultMask.ContainsKey(camera))
                {
                    camera.cullingMask = defaultMask[camera];
                }
            }
            if (trans != null)
            {
                GameObject.Destroy(trans.gameObject);
            }
        }

        #endregion

        /// <summary>
        /// Setting this to true moves onUpdate from the masking branch to the callback branch.
        /// </summary>
        public void setEnableReady(bool isReady)
        {
            this.isReady = isReady;
        }

        #region ISwitcher 成员


        public void setCallbackData(object cbData)
        {
            this.callBackData = cbData;
        }

        public void setCallback(SwitchCallback cb)
        {
            this.callback = cb;
        }

        #endregion
    }
}
