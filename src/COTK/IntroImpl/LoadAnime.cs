/*
 * Hands the three-field entries built by ParseAnimeList to the guide manager and reports finished
 * from its completion callback, so the intro waits for playback; there is no guard, so each act
 * call starts playback again.
 */
using System.Collections.Generic;
using OBRONEX.IntroSystem;
using UnityEngine;
using CYMEZO.Game;
using CYMEZO.UIData;

namespace COTK.IntroImpl
{
    public class LoadAnime : IAction
    {
        private List<string[]> animeList;
        private IntroductionManager introMgr;
        public LoadAnime(List<string[]> animeList, IntroductionManager introMgr, int timeLen = 0)
        {
            this.animeList = animeList;
            this.introMgr = introMgr;

        }

        public void act()
        {
            UIGuideManager.INSTANCE.PlayAnime(animeList
                , () =>
                    {
                        introMgr.OnActionFinished(this);
                    });
        }
    }
}
