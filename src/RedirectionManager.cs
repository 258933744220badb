/*
 * Opens the UI that a Redirection points at and returns how many window-open completions the
 * caller should wait for. FarmUIPreLoader compares its own count against this number. Most types
 * push or pop up a window, passing the redirection ID and the extra argument. The campaign types
 * first check the ID against the player's campaign progress. When the target can't open, they show
 * a message box instead and return 0.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using model;
using CYMEZO.Game;

using model;

using CYMEZO.UIData;
using CYMEZO.Game;
using CYMEZO.Scene;

public static class RedirectionManager
{
    /// <summary>
    /// Returns 0 for a failed campaign check, for Reward, and for a Campaign ID with no dash; every
    /// other path returns 1, 2 or 3.
    /// </summary>
    public static int UIRedirection(Redirection dir, object arg)
    {
        List<object> param = new List<object>();
        int count = 0;

        switch (dir.Type)
        {
               
            case RedirectionType.TimeLimitCampaign:
                param.Add(dir.ID);
                param.Add(arg);
                MainUIManager.getInstence().pushWindows("prefabs/menuControl/activeBattleMenuControl", param);
                count = 2;
                break;
            case RedirectionType.Campaign:
                {
                    // Campaign IDs are dash-separated integers; the first two parts go to
                    // GetCampaignHistory, e.g. "3-2" looks up 3 and 2. Int32.Parse throws on a
                    // non-numeric part.
                    String[] parms = dir.ID.Split('-');
                    if (parms.Length > 1)
                    {
                        count = 3;
                        List<CampaignHistory> Section = CampaignHelper.GetCampaignHistory(LocalCache.Gamer, Int32.Parse(parms[0]), Int32.Parse(parms[1]), CampaignType.Normal);                       
                        bool Fail = false;
                        if (parms.Length >= 3)
                        {
                            // With four or more parts, the target is compared with the prefix of
                            // the last campaign record. If its first or second number is higher,
                            // count drops to 2, e.g. "3-2-1-0" against last prefix "4-1".
                            if (parms.Length >= 4)
                            {
                                CampaignHistory CH = CampaignHelper.GetCampaignLast(LocalCache.Gamer);
                                String[] lastBattlerParms = CH.Data.Prefix.Split('-');

                                if (Int32.Parse(lastBattlerParms[0]) > Int32.Parse(parms[0]) || Int32.Parse(lastBattlerParms[1]) > Int32.Parse(parms[1]))
                                {
                                    count = 2;
                                }
                            }
                            else
                            {
                                // With exactly three parts, the third must not exceed the history
                                // count, so "3-2-5" fails when four entries exist.
                                int nBattle = Int32.Parse(parms[2]);
                                if (nBattle > Section.Count)
                                {
                                    Fail = true;
                                }
                            }
                        }
                        else if (Section.Count <= 0)
                        {
                            Fail = true;
                        }
                        else if (Section[0].Data.RequireLevel > LocalCache.Gamer.Level)
                        {
                            Fail = true;
                        }

                        if (Fail)
                        {
                            MessageBoxManager.getInstance().Choose(
                                model.TxtConstants.TXT_ATTENTION,
                                model.TxtConstants.TXT_BATTLELISTNOTEXIST,
                                 model.TxtConstants.TXT_YES, model.TxtConstants.TXT_NO, null, null, null, 1, null, null);
                            return 0;
                        }
                    }
                    param.Add(dir.ID);
                    param.Add(arg);
                    MainUIManager.getInstence().pushWindows("prefabs/menuControl/battleMenuControl", param);
                    break;
                }

            case RedirectionType.BuyMoney:
                UIDataManager.getInstance().getMainMenu().OnBuyMoneyClick(null);
                count = 1;
                break;
            case RedirectionType.HeroPackage:
                MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroInfoMenuControl", arg);
      
                count = 2;
                break;
            case RedirectionType.HeroGacha:
                param.Add(arg);
                MainUIManager.getInstence().pushWindows("prefabs/menuControl/heroGachaMenuControl", param);
                count = 2;
                break;
            case RedirectionType.EquipPackage:
                MainUIManager.getInstence().pushWindows("prefabs/menuControl/equipListMenuControl",arg);
                count = 2;
                break;
            case RedirectionType.Arena:
                param.Add(arg);
                MainUIManager.getInstence().pushWindows("prefabs/menuControl/arenaMenuControl", param);
                count = 2;
                break;
            case RedirectionType.Shop:
                param.Add(dir.ID);
                MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopShopMenuControl", param, false, false);
                count = 1;
                break;
            case RedirectionType.EliteCampaign:
                {
                    // Elite IDs take the first part as the first number, default the second to 1,
                    // and check an optional third part as a battle number.
                    String[] parms = dir.ID.Split('-');
                    if (parms.Length > 0)
                    {
                        Int32 nSection = Int32.Parse(parms[0]);
                        Int32 nMajor = 1;
                        if (parms.Length > 1)
                        {
                            nMajor = Int32.Parse(parms[1]);
                        }
                        Boolean Fail = false;
                        if (!CampaignHelper.CheckCampaignCanOpen(nSection, nMajor, CampaignType.Elite))
                        {
                            Fail = true;
                        }

                        if (parms.Length > 2)
                        {
                            Int32 nBattle = Int32.Parse(parms[2]);
                            if (!CampaignHelper.CheckCampaignBattleCanOpen(nSection, nMajor, nBattle, CampaignType.Elite))
                            {
                                Fail = true;
                            }
                        }

                        if (Fail)
                        {
                            MessageBoxManager.getInstance().Choose(
                                model.TxtConstants.TXT_ATTENTION,
                                model.TxtConstants.TXT_BATTLELISTNOTEXIST,
                                 model.TxtConstants.TXT_YES, model.TxtConstants.TXT_NO, null, null, null, 1, null, null);
                            return 0;
                        }
                    }
                    // The battle menu receives the ID with "-e" appended; count is 1 here, unlike
                    // the normal campaign branch.
                    param.Add(dir.ID + "-e");
                    param.Add(arg);
                    MainUIManager.getInstence().pushWindows("prefabs/menuControl/battleMenuControl", param);
                    count = 1;
                    break;
                }

            case RedirectionType.Legend:
                param.Add(dir.ID);
                param.Add(arg);
                MainUIManager.getInstence().pushWindows("prefabs/menuControl/UIBattleLegendControl", param);
                count = 2;
                break;
            case RedirectionType.Reward:	//连续活跃奖励领取
                // The sign-in menu receives a fixed 4 ahead of arg; count stays 0, so a waiting
                // caller counts as done at once.
                param.Add(4);
                param.Add(arg);
                MainUIManager.getInstence().pushWindows("prefabs/menuControl/signinMenuControl", param);
                break;
            case RedirectionType.Formation:
                // Formation passes an object array with arg in the second slot, followed by true
                // and 1, rather than the list the other branches use.
                MainUIManager.getInstence().pushWindows("prefabs/menuControl/formationMenuControl", new object[] { null, arg, true, 1, null });
                count = 1;

                break;

            case RedirectionType.Fusion:
                UIDataManager.getInstance().getMainMenu().ToFusion(arg);
                count = 1;
                break;
            case RedirectionType.Tower:
				UIDataManager.getInstance().getMainMenu().menuCreateTower(arg);
                count = 1;
                break;
            // Unknown types fall back to the shop pop-up with the ID.
            default:
                param.Add(dir.ID);
                MainUIManager.getInstence().createPopWindows("prefabs/menucontrol/PopShopMenuControl", param, false, false);
                count = 1;
                break;

        }

        return count;
    }
}
