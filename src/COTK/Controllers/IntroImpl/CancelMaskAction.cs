using OBRONEX.IntroSystem;
using UnityEngine;







using DrasaNia;




using COTK;
using COTK.BattleImpl;
using COTK.Models;
using COTK.Configuration;
using COTK.UIImpl;
using COTK.UIImpl.Controllers;
using COTK.UIImpl.Views;
using COTK.Serialization;
using COTK.Assist;
using COTK.UIControls.Boxes;
using COTK.LogReport;
using COTK.Effect;
using OBRONEX.Effect;
using COTK.Helpers;
using COTK.DataImpl;
using OBRONEX.BundleManager;
using OBRONEX.Modules.Sound;
using model;
using model.skill;
using model.character;
using DrasaNia.Client;
using DrasaNia.Framework;








using COTKGameAnalysis;


using OBRONEX.Utils;
using COTK.Resource;

using CYMEZO.UIData;
using CYMEZO.UIData.SubData;
using CYMEZO.UIData.MessageObject;
using CYMEZO.Game;
using CYMEZO.UIData.ArenaManager;
using CYMEZO.UIData.Battle;
using CYMEZO.UIData.DataManager.ResourceManager;
using CYMEZO.UIData.EffectManager;
using CYMEZO.UIData.Form;
using CYMEZO.UIData.PanelConfig;
using CYMEZO.UIData.ResourceData;
using CYMEZO.UIData.UserCenter;
namespace COTK.Controllers.IntroImpl
{
    /// <summary>
    /// Hides the guide mask and reports finished within the same call.
    /// </summary>
    public class CancelMaskAction : IAction
    {
        public CancelMaskAction()
        {
        }

        public void act()
        {
            // The mask is hidden before finishing, so the next intro step starts unmasked.
            UIGuideManager.INSTANCE.HideBlackMask();
            GameManager.getInstance().introductionManager.OnActionFinished(this);
           
        }
    }
}
