/*
 * A UIComponent whose Start calls GameManager's initConfiguration with true; AddItem has an empty
 * body.
 */
using model;
using System;
using UnityEngine;
using CYMEZO.Game;
using DrasaNia.Framework;
using utils;
using HeroHelper = CYMEZO.Game.HeroHelper;
using ItemHelper = CYMEZO.Game.ItemHelper;
using model.hero;
using COTK.Utils;
using UnityEngine.SocialPlatforms;

public class TestGUIScript : UIComponent
{
    public GameObject heroList;

    private Int32 count = 0;

    /// <summary>
    /// Start runs once when Unity first enables the component, before its first Update.
    /// </summary>
    public void Start()
    {
        GameManager.getInstance().initConfiguration(true);
    }

    public void AddItem()
    {
    }
}
