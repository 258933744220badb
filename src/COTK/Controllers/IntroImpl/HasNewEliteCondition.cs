/*
 * Matches whenever the campaign helper reports the configured scene and chapter open as an elite
 * campaign; the step number and UI event are not consulted.
 */
using OBRONEX.IntroSystem;
using OBRONEX.BundleManager;
using UnityEngine;
using DrasaNia.Framework;
using CYMEZO.Game;
using model;

namespace COTK.Controllers.IntroImpl
{
    public class HasNewEliteCondition : ICondition
    {
        private int _sceneID;
        private int _chapterID;

        public HasNewEliteCondition(int sceneID, int chapterID)
        {
            _sceneID = sceneID;
            _chapterID = chapterID;
        }

        #region ICondition implementation

        public bool match(int step, string UIID)
        {
            return CampaignHelper.CheckCampaignCanOpen(_sceneID, _chapterID, CampaignType.Elite);
        }

        public void onConditionOver() { }

        #endregion
    }
}
