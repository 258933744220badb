/*
 * Test subclass of NUIManager that declares no members of its own.
 */
using UnityEngine;
using ui;
using model;
using COTK.Controllers.switchBehavior;
using COTK;
using DrasaNia.Framework;
using CYMEZO.Game;

public class TestBattleMenuManager : NUIManager
{
}
