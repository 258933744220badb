/*
 * Wraps a plain asynchronous level load as an ISceneLoader. Start loads the level whose index is
 * the SceneType value and fires initDone. isDone becomes true once the operation finishes and
 * fires loadDone only on the first such call.
 */
using System;
using UnityEngine;

namespace CYMEZO.Scene
{
	public class SceneLoader : ISceneLoader
	{
		protected static SceneLoader instence;

		AsyncOperation async;
		OnEvent loadDone; 
		OnEvent initDone;

		SceneType type;
		Boolean isStarted;
		Boolean isFinished;
		SceneType toLoad;
	
		public SceneLoader (SceneType type,OnEvent initDone, OnEvent loadDone)
		{
			toLoad = type;
			this.type = type;
			this.loadDone = loadDone;
			this.initDone = initDone;
		}
		
		public void Start()
		{
			async=Application.LoadLevelAsync((int)type);
			isStarted = true;
			if(initDone!=null) initDone(null);
		}
		public void Update()
		{
		}
		
		public int currentProgress()
		{
			if(async!=null)
			{
				// Progress is reported as 0 whether or not loading has begun.
				return 0;
			}
			return 0;
		}
		
		public int totalProgress()
		{
			return 100;
		}
		
		public bool isDone()
		{
			if(async!=null)
			{
				if(async.isDone)
				{
					if(loadDone!=null)
					{
						loadDone(null);
						loadDone = null;
						
					}
					return true;
				}
			}
			return false;
			
		}
		
		public bool isStart()
		{
			if(async!=null)
				return true;
			return false;
		}
	}
}
