/*
 * Shows a loading screen that survives scene loads and tracks scene loaders until they finish.
 * Awake instantiates the loading prefab, and addProgress starts each loader and queues it in
 * toAdd. Update ticks every loader each frame. Past the half-second gate it merges the pending add
 * and remove lists and shows the first started loader's progress. When every loader is done and
 * none is pending, it fires onSwitchComplete and destroys itself.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

using ui;
using utils;
using COTK.Utils;
using COTK.Game;
using COTK.Controllers;
using DrasaNia.Framework;
namespace CYMEZO
{
	public class UISceneSwitcher : MonoBehaviour
	{
		protected const string UI_PREFAB = "prefabs/menuRes/loadingPrefab";		

		protected UIUpdating menu;
		protected GameObject window;
		protected float lastTime = 0;    
		
		/// <summary>
		/// Loaders enter and leave only through toAdd and toRemove, which Update merges before
		/// reading, so progressList is not changed while it is being enumerated.
		/// </summary>
		protected List<CYMEZO.Scene.ISceneLoader> progressList = new List<CYMEZO.Scene.ISceneLoader>();
		protected List<CYMEZO.Scene.ISceneLoader> toAdd = new List<CYMEZO.Scene.ISceneLoader>();
		protected List<CYMEZO.Scene.ISceneLoader> toRemove = new List<CYMEZO.Scene.ISceneLoader>();

        private GameObject cam;
        private GameObject root;

        protected Action onSwitchComplete;

		private void onOpenCompleted()
		{	

		}
		
		void Awake()
		{
            UnityEngine.Object.DontDestroyOnLoad(gameObject);
            open(null);
			WaitingManager.getInstance().StopUIWaiting();
		}

		void Start () {
			
		}

        public void AddSwitchComplete(Action onSwitchComplete)
        {
            this.onSwitchComplete += onSwitchComplete;
        }

		void Update () {

			foreach (CYMEZO.Scene.ISceneLoader progress in progressList)
			{
				progress.Update();
			}
			
			// lastTime is set only in initData, so once half a second has passed since the prefab
			// appeared, this block runs every frame.
			if ((Time.time - lastTime)>0.5f && menu!=null)
			{
				int totally = 0;
				int completed = 0;
				bool allSuccess = true;

				foreach (CYMEZO.Scene.ISceneLoader progress in toRemove)
				{
					progressList.Remove(progress);
				}
				toRemove.Clear();

				foreach (CYMEZO.Scene.ISceneLoader progress in toAdd)
				{
					progressList.Add(progress);
				}
				toAdd.Clear();
				
				// Only the first started loader counts. Example: 3 of 12 steps shows 0.25; with
				// none started, totally is raised to 1 and the bar shows 0.
				foreach (CYMEZO.Scene.ISceneLoader progress in progressList)
				{
					if (progress.isStart())
					{
						completed += progress.currentProgress();
						totally += progress.totalProgress();
						break;
					}
				}			

				totally = Mathf.Max(totally, 1);
				float percent = (float)completed / (float)totally;
				menu.updateProgress(percent);	
				
				//更新状态
				foreach (CYMEZO.Scene.ISceneLoader progress in progressList)
				{
					// Done loaders at the head are queued for removal, and the first unfinished
					// one stops the scan; an empty list counts as all done.
					if (progress.isDone())
					{
						toRemove.Add(progress);
					}
					else
					{
						allSuccess = false;
						break;
					}
				}

				if (allSuccess && toAdd.Count == 0)
				{
                    if (onSwitchComplete != null)
                    {
                        onSwitchComplete();
                    }

					destory(null);
				}
				
				
			}
			this.reposition();
		}

		public void addProgress(CYMEZO.Scene.ISceneLoader progress)
		{
			if (!toAdd.Contains(progress))
			{
				progress.Start();
				toAdd.Add(progress);
			}
		}

		private void onInstantiated(GameObject window)
		{
			this.window = window;
			
			if (this.window != null)
			{
				menu = this.window.GetComponent<UIUpdating>();
				menu.updateProgress(0f);

				this.initData();
				this.reposition();
			}
		}
		
		public void open (object arg)
		{
			GameObject resource = GameObject.Instantiate(UnityEngine.Resources.Load(UI_PREFAB)) as GameObject;
			UnityEngine.Object.DontDestroyOnLoad(resource);
            onInstantiated(resource);
		}

		/// <summary>
		/// Scales the window by the inverse of the camera's scale and moves it to UIRoot's local
		/// position, only when either object had to be looked up. Example: a camera scale of 0.0025
		/// gives a window scale of 400.
		/// </summary>
		public void reposition()
		{


            if (window == null)
                return ;

            bool needResize = false;
            if (cam == null)
            {
                cam = GameObject.Find("UICamera");
                needResize = true;
            }

            if (root == null)
            {
                root = GameObject.Find("UIRoot");
                needResize = true;
            }


            if (needResize)
            {
                Vector3 cameraSize = cam.transform.localScale;
                window.transform.localScale = new Vector3(1.0f / cameraSize.x, 1.0f / cameraSize.y, 1.0f / cameraSize.z);
                window.transform.localPosition = root.transform.localPosition;
            }
		}
	
		
		public void destory (object arg)
		{	
			if(menu != null)
			{
				menu.close(); 
			}
		
			UnityEngine.Object.Destroy(gameObject);
		}
			
		
		protected void initData()
		{	
			if(menu != null)
			{
				lastTime = Time.time;
			}
		}
		
	}
}
