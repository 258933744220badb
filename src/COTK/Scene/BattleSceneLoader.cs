/*
 * Loads a battle scene asynchronously, then waits for more setup before it reports done. Start
 * begins the level load. Once the load reaches progress 1 and isDone, Update looks up ArenaIniter
 * on the main camera and asks the component cache to prepare hero-head and equipment items. isDone
 * turns true only when the initer is ready and both cache callbacks have fired. loadDone fires
 * once, on the first isDone call after the initer is found.
 */
using System;
using CYMEZO.Scene;
using UnityEngine;
using CYMEZO.UIData;

namespace COTK.Scene
{
	public class BattleSceneLoader : ISceneLoader
	{

		private SceneType toLoad;
		AsyncOperation asyncOp;
		private Boolean loadedOver;

		private ArenaIniter arenaIniter;
		
		private Boolean started;
		private Boolean headCacheOver = false;
		private Boolean itemCacheOver = false;
		private Int32 _currentProgress;

		OnEvent loadDone;
		OnEvent initDone;

		public BattleSceneLoader (SceneType toLoad,OnEvent initDone,OnEvent loadDone)
		{
			this.toLoad=toLoad;
			loadedOver=false;
			started=false;
			_currentProgress=0;
			this.initDone=initDone;
			this.loadDone=loadDone;
		}
		
		static readonly int _totalProgress=100;
		
		public void Start()
		{
			asyncOp=Application.LoadLevelAsync((int)toLoad);
			started=true;
			if(initDone!=null) initDone(null);
		}
		
		public void Update()
		{
			
			// Start must be called before Update, since asyncOp is read here before any null
			// check.
			if(!loadedOver&&asyncOp.progress==1&&asyncOp.isDone)
			{
				loadedOver=true;
				arenaIniter=Camera.main.GetComponent<ArenaIniter>();
				ui.ComponentCache.GetInstance().Prepare<HeroHeadComponent>("heroList","headitem0",delegate{
					headCacheOver=true;
				});
				ui.ComponentCache.GetInstance().Prepare<EquipItemComponent>("equipList","equipItem",delegate{
					itemCacheOver=true;
				});
			}
			else if(asyncOp!=null)
			{
				// Maps load progress from 0..1 onto 0.._totalProgress, so 0.9 becomes 90.
				_currentProgress=(Int32)(asyncOp.progress*_totalProgress);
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
			if(arenaIniter!=null)
			{
				if(loadDone!=null)
				{
					loadDone (null);
					loadDone = null;
				}
				return arenaIniter.IsReady() && headCacheOver && itemCacheOver;
			}
				return false;
		}
		
		public bool isStart()
		{
			return started;
		}
	
	}
	
}
