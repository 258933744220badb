/*
 * Reopens the farm's last saved UI position and reports done once every window opened by that
 * redirection has signalled completion. Start fires initDone and clears the saved position if a
 * level-up unlock is found. It then subscribes onUIOpened and stores the count
 * RedirectionManager.UIRedirection returns as total. Each open completion increments count. When
 * count reaches total, isDone unsubscribes and fires loadDone once. With no saved position total
 * stays 0, so isDone is true straight away.
 */
using System;
using UnityEngine;
using CYMEZO.UIData;
using CYMEZO.Game;
using ui;

namespace CYMEZO.Scene
{
    public class FarmUIPreLoader : ISceneLoader
    {

        OnEvent loadDone;
        OnEvent initDone;
        Boolean isStarted;
        Boolean isFinished;
        Redirection direction;
        /// <summary>
        /// count is the number of open completions seen and total the number expected; both are
        /// reset on each Start.
        /// </summary>
        int count = 0,total = 0;

        public FarmUIPreLoader(OnEvent initDone, OnEvent loadDone)
        {
            this.loadDone = loadDone;
            this.initDone = initDone;
        }

        public void Start()
        {
            isStarted = true;
            if (initDone != null) initDone(null);
            if (UIDataManager.getInstance().checkNeedLevelupUnlock())
            {
                DeblockSource unlock =  GamerHelper.checkLevelUpUnlock();
                if (unlock != null)
                {
                    UIDataManager.getInstance().setLastPos(null);
                }
            }
            Redirection firstPos = UIDataManager.getInstance().getLastPos();
            count = 0;
            total = 0;
            if (firstPos != null)
            {
                direction = firstPos;
                UIManager.getInstance().AddOnUIOpenComplete(onUIOpened);
                total = RedirectionManager.UIRedirection(firstPos, null);
            }
        }

        private void onUIOpened(GameObject window)
        {
            count ++;
        }

        public void Update()
        {

        }

        public int currentProgress()
        {
            // Progress is fixed at 100 of 100, so this step always shows as full.
            return 100;
        }

        public int totalProgress()
        {
            return 100;
        }

        public bool isDone()
        {
            if (count >= total)
            {
                UIManager.getInstance().RemoveOnUIOpenComplete(onUIOpened);
                if (loadDone != null)
                {
                    loadDone(null);
                    loadDone = null;
                }
                return true;
            }
            return false;
        }

        public bool isStart()
        {
            return isStarted;
        }
    }
}
