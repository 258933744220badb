/*
 * Global UI button identifiers numbered from 0, plus delegates for progress updates, message boxes
 * and countdowns.
 */
using UnityEngine;
using COTK;
using COTK.Controllers;
using COTK.Views.GUI;
using CYMEZO.Game;
using COTK.Game;
using COTK.Models;


public enum UITarvenMenuID{
    BTN_EVO,
    BTN_FORMATION,
    BTN_HERODEX,
    BTN_HEROPACKAGE,
    BTN_MERGE,
    BTN_SELL
}

public enum UIVillageID{
	BTN_HOME,
	BTN_HERO,
	BTN_GACHA,
	BTN_ARENA,
	BTN_SHOP,
	BTN_BATTLE,
	BTN_CONFIG,
	BTN_MESSAGE,
	BTN_QUEST,
	BTN_RANK,
	BTN_REWARD,
	BTN_PLAYERINFO,
	IMG_GEMRES,
	IMG_SILVERRES,
	IMG_WINERES,
}

/// <summary>
/// UpdatePrograss receives a float progress value together with integer finished and total counts.
/// </summary>
public delegate void UpdatePrograss (float currentPercent, int currentFinished, int totalToFinish) ;

public delegate void msgBoxDelegate(object[] args);

public delegate void onCountDown(int time);
public delegate void onCountOver();
