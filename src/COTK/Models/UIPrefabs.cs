/*
 * Unity component whose public fields, serialized by Unity, hold the battle win and lose dialogs,
 * including separate ones for legend and JJC battles.
 */
using UnityEngine;
using DrasaNia.Framework;
using COTK.Models;
using CYMEZO.Game;
using DrasaNia;

namespace COTK.Models
{ 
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
