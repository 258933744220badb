using UnityEngine;
using COTK.Sounds;
using DrasaNia.Framework;
using COTK.Models;
using CYMEZO.Game;
using COTK.UIController;
using DrasaNia;
using COTK.GameScreens.GameUI;
using COTK.TutorialManager;
using TaharezLook;
using CEGUI;
using COTK.WarningTip;
using COTK.GameScreens.Legend;
using COTK.GameScreens.JJC;

namespace COTK.Models
{ 
/// <summary>
/// Dialog prefab references assigned in the Unity inspector; each field stays null until wired up
/// there.
/// </summary>
public class UIPrefabs : MonoBehaviour {
	public UIBattleWin winDialog;
	public UIBattleLoseDialog loseDialog;
	public UIBattleLoseConfirmDialog loseConfirmDialog;
	public UIBattleFinalLose finalLoseDialog;
	public UILegendWin legendWinDialog;
	public UIJJCWin jjcWinDialog;
	public UIJJCLose jjcLoseDialog;
}

}
