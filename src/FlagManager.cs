/*
 * Shows capture flags in PVP battles and plays a raise animation when a side takes a battle line.
 * SetBattleMode shows the flag objects for PVP and hides them in every other mode. PullUpFlag
 * accepts each line index once and fills the next free slot in order, recording the owning side.
 * It maps that slot's position into the main camera's world and passes a PullupEffect to the
 * game's effect manager. GetFlag counts the slots a side owns.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Models;
using COTK.Models;
using OBRONEX.BattleModel;
using COTK.Game;
using model;
using efx;
using model.skill;
using COTK.Controllers;

public class FlagManager : MonoBehaviour {

    public GameObject[] attackerFlags;
    public GameObject[] defencerFlags;
    /// <summary>
    /// Slots fill in capture order; flagOccupied is the index of the next free one.
    /// </summary>
    public GameObject[] flagSlots;
    private BattleMode battleModel;
    private int flagOccupied = 0;
    /// <summary>
    /// Owner of each filled slot, null while empty; GetFlag reads these three entries.
    /// </summary>
    private GameSide?[] sideCount = new GameSide?[3];
    /// <summary>
    /// Line indexes already raised, so a second capture of the same line is ignored.
    /// </summary>
    private HashSet<int> endLines = new HashSet<int>();
    public Camera uiCamera;
	// Use this for initialization
	void Start () {
        for (int i = 0; i < sideCount.Length; i++)
        {
            sideCount[i] = null;
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetBattleMode(BattleMode mode)
    {
        battleModel = mode;
        if (mode == BattleMode.BATTLE_TRAINING || mode == BattleMode.BATTLE_LEGEND)
        {
            HideAllFlags();
        }
        else if (mode == BattleMode.BATTLE_PVP)
        {
            ShowAllFlags();
        }
        else
        {
            HideAllFlags();
        }
    }

    void HideAllFlags()
    {
        foreach(GameObject g in attackerFlags)
        {
            g.SetActive(false);
        }
        foreach(GameObject g in defencerFlags)
        {
            g.SetActive(false);
        }
        foreach (GameObject g in flagSlots)
        {
            g.SetActive(false);
        }
    }

    void ShowAllFlags()
    {
        foreach (GameObject g in attackerFlags)
        {
            g.SetActive(true);
        }
        foreach (GameObject g in defencerFlags)
        {
            g.SetActive(true);
        }
        foreach (GameObject g in flagSlots)
        {
            g.SetActive(true);
            // Slots become visible but empty; a flag arrives through the pull-up effect.
            g.GetComponent<FlagSlot>().HideFlag();
        }
    }

    public int GetMaxFlagCount()
    {
        return flagSlots.Length;
    }

    /// <summary>
    /// 的已有旗子的数目
    /// </summary>
    public int GetFlagOccupied()
    {
        return flagOccupied;
    }
    public int GetFlag(GameSide side)
    {
        int researchcnt = 0;
        for(int i = 0; i < sideCount.Length; i++)
        {
            GameSide? owner = sideCount[i];
            // Comparing a null entry with side is already false, so only filled slots count;
            // owners attacker, defencer and null give 1 for attacker.
            if (owner == side && owner != null)
            {
                researchcnt ++;
            }
        }
        return researchcnt;
    }

    /// <summary>
    /// 升起旗子
    /// </summary>
    public void PullUpFlag(GameSide side, int flagIndex)
    {
        if (!endLines.Contains(flagIndex))
        {
            endLines.Add(flagIndex);
        }
        else
        {
            return;
        }
        GameObject flagSlot = flagSlots[flagOccupied];
        sideCount[flagOccupied] = side;
        flagOccupied++;
        // Projects the slot to the screen through the UI camera and back through the main camera,
        // giving the world point where the flag should land.
        Vector3 flagScreenPos = uiCamera.WorldToScreenPoint(flagSlot.transform.position);
        Vector3 pullUpPos = Camera.main.ScreenToWorldPoint(flagScreenPos);

        GameObject BattleOccupier = null;
        // The flag object is picked by line index from the capturing side's array.
        if (side == GameSide.attacker && flagIndex< attackerFlags.Length && flagIndex >= 0)
        {
            BattleOccupier = attackerFlags[flagIndex];
        }
        else if (side == GameSide.defencer && flagIndex < defencerFlags.Length && flagIndex >= 0)
        {
            BattleOccupier = defencerFlags[flagIndex];
        }
        PullupEffect effect = new PullupEffect(BattleOccupier.transform, pullUpPos, flagSlot, side == GameSide.attacker);
        GameManager.getInstance().getEfxManager().addEffect(effect);
    }
}
