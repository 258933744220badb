using model;
using System;
using UnityEngine;
using model.message;
using CYMEZO.Game;
using DrasaNia.Framework;
using utils;
using BattleHelper = CYMEZO.Game.BattleHelper;
using HeroHelper = CYMEZO.Game.HeroHelper;
using ItemHelper = CYMEZO.Game.ItemHelper;
using TowerHelper = CYMEZO.Game.TowerHelper;
using model.hero;
using COTK.Utils;
using model.item;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Test script that sets up the game configuration on start.
/// </summary>
public class TestGUIScript : UIComponent
{
    public GameObject heroList;

    private Int32 count = 0;

    public void Start()
    {
        GameManager.getInstance().initConfiguration(true);
    }

    public void AddItem()
    {
    }
}
