/*
 * Builds and sends every client-to-server request the game makes, one static method per action,
 * through ClientHelper. The static methods share no fields; they read the GameClient singleton,
 * the cached gamer in LocalCache and the refresh-time config. Account creation, login,
 * registration and log writing go through SendRequestNoAuth. Most other actions use SendRequest
 * with their arguments in a fixed order. Login, registration and reconnect first call
 * GameClient.Connect and pass the request to it as a callback. Some queries check the refresh-time
 * config and may raise a local notification instead of asking the server, and SaveFormation edits
 * the cached formation before sending it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DrasaNia.Framework;
using CYMEZO.Client;
using model;
using CYMEZO.Game;
using model.hero;
using CYMEZO.UIData;
using UnityEngine;
using COTK.Models;
using OBRONEX.BundleManager;
using chameleon;

namespace COTK.Controllers
{
    public static class DataSender
    {
        /// <summary>
        /// Sends the new account's name, password and display name without authentication, because
        /// no session exists yet.
        /// </summary>
        public static void Create(string username, string password, string gamerName)
        {
            ClientHelper.SendRequestNoAuth(MessageCode.Create, false, username, password, gamerName);
        }

        /// <summary>
        /// Connects to the given server and hands the login request to Connect as a callback, so no
        /// login message is sent directly from this method.
        /// </summary>
        public static void Login(string ip, int port, string username, string password = "", string sdk = "")
        {
            GameClient client = GameClient.Instance();
            // The closure captures username, password and sdk, so the values given to this call
            // are the ones sent when Connect runs the callback.
            Action sendLoginRequest = () =>
            {
                // The sdk string picks the login message code. String switch matching is exact and
                // case-sensitive, so "ios" or "xy" fall to the default Login code, as do the empty
                // default and any unknown name.
                switch (sdk)
                {
                    case "kuaiyong":
                        {
                            ClientHelper.SendRequestNoAuth(MessageCode.Login_KuaiYong, false, username, password);
                        } break;
                    case "i4":
                        {
                            ClientHelper.SendRequestNoAuth(MessageCode.Login_I4, false, username, password);
                        } break;
                    case "itools":
                        {
                            ClientHelper.SendRequestNoAuth(MessageCode.Login_ITools, false, username, password);
                        } break;
                    case "baidu":
                        {
                            ClientHelper.SendRequestNoAuth(MessageCode.Login_Baidu, false, username, password);
                        } break;
                    case "haima":
                        {
                            ClientHelper.SendRequestNoAuth(MessageCode.Login_Haima, false, username, password);
                        } break;
                    case "tongbu":
                        {
                            ClientHelper.SendRequestNoAuth(MessageCode.Login_TongBu, false, username, password);
                        } break;
                    case "pp":
                        {
                            ClientHelper.SendRequestNoAuth(MessageCode.Login_PP, false, username, password);
                        } break;
                    case "XY":
                        {
                            ClientHelper.SendRequestNoAuth(MessageCode.Login_XY, false, username, password);
                        } break;
                    case "IOS":
                        {
                            ClientHelper.SendRequestNoAuth(MessageCode.Login_IOS, false, username, password);
                        } break;
					case "Chameleon":
						{
                            ClientHelper.SendRequestNoAuth(MessageCode.Login_Chameleon, false, username, password);
                        } break;
                    default:
                        {
                            ClientHelper.SendRequestNoAuth(MessageCode.Login, false, username, password);
                        } break;
                }
            };

            // The request travels only through this callback; the method sends nothing itself.
            client.Connect(ip, port, false, sendLoginRequest);
        }

        /// <summary>
        /// Reconnects to the address and port already stored on the client, so an earlier Connect
        /// must have set them.
        /// </summary>
        public static void Reconnect(bool requireMsg = false)
        {
            GameClient client = GameClient.Instance();
            // Any exception thrown while connecting is logged and swallowed, so callers get no
            // sign that the reconnect failed.
            try
            {
                // The Reconnect message is sent on the non-reliable path and carries requireMsg as
                // its only argument.
                client.Connect(client.ServerIP, client.ServerPort, false, 
                    () => { ClientHelper.SendNoneReliableRequest(MessageCode.Reconnect, requireMsg); });
            }
            catch (Exception exp)
            {
                Debug.LogException(exp);
            }
        }

        public static void Logout()
        {
            ClientHelper.SendRequest(MessageCode.Logout);
        }

        public static void BuyEnergy()
        {
            ClientHelper.SendRequest(MessageCode.BuyEnergy);
        }

        public static void ChangeName(string newName)
        {
            ClientHelper.SendRequest(MessageCode.ChangeName, newName);
        }

        public static void Sign()
        {
            ClientHelper.SendRequest(MessageCode.SignRequest);
        }

        public static void BuyMonthVIP()
        {
            ClientHelper.SendRequest(MessageCode.BuyMonthVIP);
        }

        public static void BuyMoney()
        {
            ClientHelper.SendRequest(MessageCode.BuyMoney);
        }

        public static void GetOnlineReward(int rewardID)
        {
            ClientHelper.SendRequest(MessageCode.GetOnlineReward, rewardID);
        }

        public static void GetExchangeReward(string code)
        {
            ClientHelper.SendRequest(MessageCode.ExchangeCode, code);
        }

        public static void GetReward(int rewardID)
        {
            ClientHelper.SendRequest(MessageCode.GetReward, rewardID);
        }

        public static void RefreshGamerInfo()
        {
            ClientHelper.SendRequest(MessageCode.LoginSuccessInfo);
        }

		public static void BuyMoneySerial()
		{
			ClientHelper.SendRequest(MessageCode.BuyMoneySerial);
		}
        #region 新版本


        #region 副本剧情
        /// <summary>
        /// The formation group goes with the campaign so the server knows which saved lineup to
        /// use.
        /// </summary>
        public static void EnterCampaign(int campaignID, int formationGroup)
        {
            ClientHelper.SendRequest(MessageCode.EnterCampaign_New, campaignID, formationGroup);
        }

        /// <summary>
        /// Only the campaign's ID is sent, so campaign must not be null.
        /// </summary>
        public static void BattleRush(CampaignHistory campaign, int times)
        {
            ClientHelper.SendRequest(MessageCode.BattleRush_New, campaign.CampaignID, times);
        }

        public static void QueryTimeLimitCampaign()
        {
            ClientHelper.SendRequest(MessageCode.QueryTimeLimitCampaign);
        }

        public static void ResetCampaign(int campaignID)
        {
            ClientHelper.SendRequest(MessageCode.ResetCampaign, campaignID);
        }


        /// <summary>
        /// Uses the data form of the request: the text list holds the gamer ID as a string and the
        /// byte list holds the serialized battle result. SaveFormation uses the same layout.
        /// </summary>
        public static void InformResult(BattleResult btlResult)
        {
            List<string> textList = new List<string>() { LocalCache.Gamer.GamerID.ToString() };
            List<byte[]> dataList = new List<byte[]>() { SerializationHelper.Serialize(btlResult) };
            ClientHelper.SendRequestData(MessageCode.InformResult, textList, dataList);
        }
        #endregion

        #region 装备
        /// <summary>
        /// Equipping sends the item's ItemID, whereas SellItem and UseItem send the item's SlotKey.
        /// </summary>
        public static void EquipItem(HeroContainer hero, CYMEZO.Game.Item item)
        {
            ClientHelper.SendRequest(MessageCode.EquipItem, hero.Hero.UniqueID, item.ItemID);
        }

        public static void SellItem(CYMEZO.Game.Item item, int sellNum)
        {
            ClientHelper.SendRequest(MessageCode.SellItem, item.SlotKey, sellNum);
        }

        public static void ForgeItem(CYMEZO.Game.Item item)
        {
            ClientHelper.SendRequest(MessageCode.ForgeItem, item.ItemID);
        }

        /// <summary>
        /// targetID is passed as a string alongside the slot key and the count.
        /// </summary>
        public static void UseItem(CYMEZO.Game.Item item, int useNumber, string targetID)
        {
            ClientHelper.SendRequest(MessageCode.UseItem, item.SlotKey, useNumber, targetID);
        }
        #endregion

        #region 武将相关协议
        /// <summary>
        /// heroSellString is sent as given; its format is set by the caller.
        /// </summary>
        public static void SellHero(string heroSellString)
        {
            ClientHelper.SendRequest(MessageCode.SellHero, heroSellString);
            Debug.Log("SellHero:  " + heroSellString);
        }

        /// <summary>
        /// The hero ID is sent before the feed string, the reverse of the parameter order here.
        /// </summary>
        public static void FeedHero(string heroFeedString, Guid heroUID)
        {
            ClientHelper.SendRequest(MessageCode.FeedHero, heroUID, heroFeedString);
            Debug.Log("FeedHero:  " + heroFeedString);
            Debug.Log("FeedHero:  " + heroUID.ToString());
        }

        /// <summary>
        /// isUsingRMB defaults to false, so the flag is sent as false unless the caller asks
        /// otherwise.
        /// </summary>
        public static void EvoHero(Guid heroUID, bool isUsingRMB = false)
        {
            ClientHelper.SendRequest(MessageCode.EvoHero, heroUID, isUsingRMB);
            Debug.Log("EvoHero: " + heroUID.ToString());
        }

        public static void BuyHeroSlot()
        {
            ClientHelper.SendRequest(MessageCode.BuyHeroSlot);
        }
		 public static void UpgradeRank(Guid heroID)
        {
            ClientHelper.SendRequest(MessageCode.RankHero, heroID);
        }

        public static void QueryHeroWikiList()
        {
            ClientHelper.SendRequest(MessageCode.QueryHeroWikiList);
        }

        /// <summary>
        /// Arguments are reordered on the wire: fusion string, then star level, then the advance
        /// flag.
        /// </summary>
        public static void FusionHero(bool isAdvance, int starLevel, string heroFusionString)
        {
            ClientHelper.SendRequest(MessageCode.FusionHero, heroFusionString, starLevel, isAdvance);
        }

        /// <summary>
        /// Same argument order as FeedHero: hero ID first, then the string.
        /// </summary>
        public static void BrkHero(string heroFeedString, Guid heroUID)
        {
            ClientHelper.SendRequest(MessageCode.BrkHero, heroUID, heroFeedString);
            Debug.Log("BrkHero:  " + heroFeedString);
            Debug.Log("BrkHero:  " + heroUID.ToString());
        }

        public static void UpgradeSkill(Guid heroUID, int skillID, string heroString)
        {
            ClientHelper.SendRequest(MessageCode.UpgradeSkill, heroUID, skillID, heroString);
        }

        /// <summary>
        /// Rebuilds the chosen formation group in the local cache, then sends the whole group
        /// serialized. A group number of -1 selects the SetSNatureFormation message; every other
        /// value uses SetFormation.
        /// </summary>
        public static void SaveFormation(int formationID, List<FormationHero> heroFormation, int formationGroup = 1)
        {
            bool isSNature = (formationGroup == -1);

            // Empties the group before re-adding, so heroes absent from heroFormation drop out of
            // it.
            HeroHelper.FormationRemoveAllHeroes(LocalCache.Gamer, formationGroup);
            foreach (var fHero in heroFormation)
            {
                // Each entry is looked up by unique ID and placed at its line and column, with its
                // leader flag and the formation ID.
                HeroContainer hero = HeroHelper.GetHero(LocalCache.Gamer, fHero.HeroUniqueID);
                HeroHelper.FormationAddHero(LocalCache.Gamer, fHero.LineIndex, fHero.Column, hero, fHero.IsLeader, formationID, formationGroup);
            }

            // The group must already exist in FormationGroupList; Find returns null otherwise and
            // the next line throws.
            FormationGroup group = LocalCache.Gamer.FormationGroupList.Find(fg => { return fg.Group == formationGroup; });
            group.FormationID = formationID;

            List<string> textList = new List<string>() { LocalCache.Gamer.GamerID.ToString() };
            // The group is serialized only after it has been rebuilt, so the bytes sent match the
            // new layout.
            List<byte[]> dataList = new List<byte[]>() { SerializationHelper.Serialize(group) };
            ClientHelper.SendRequestData((isSNature) ? MessageCode.SetSNatureFormation : MessageCode.SetFormation, textList, dataList);
        }

        #endregion

		#region 任务
        /// <summary>
        /// Only the quest's SourceID is sent.
        /// </summary>
        public static void CompleteQuest(QuestProgress quest)
        {
            ClientHelper.SendRequest(MessageCode.QuestFinish, quest.SourceID);
            Debug.Log("FinishQuest: " + quest.SourceID.ToString());
        }
		#endregion

		#region 邮件
		public static void QueryMailList()
		{
            // Sends the IDs of mails the client already holds, joined by ";". For example, two
            // mails give "id1;id2", and an empty mail list gives an empty string.
            string mailIDList = String.Join(";", LocalCache.Gamer.MailList.Select(m => { return m.MailID.ToString(); }).ToArray());
			ClientHelper.SendRequest(MessageCode.FetchMailList, mailIDList);
		}

		public static void ReadMail(Guid mailID)
		{
			ClientHelper.SendRequest(MessageCode.ReadMail, mailID);
		}

		public static void GetMailReward(Guid mailID)
		{
			ClientHelper.SendRequest(MessageCode.GetMailReward, mailID);
		}

		public static void DeleteMail(List<Guid> mailIDList)
		{
			// Same ";"-joined form as QueryMailList, built from the IDs passed in.
			string mailIDString = String.Join(";", mailIDList.Select(mid => { return mid.ToString(); }).ToArray());
			ClientHelper.SendRequest(MessageCode.DeleteMail, mailIDString);
		}
		#endregion

		#region 抽卡
		public static void QueryGachaList()
		{
			ClientHelper.SendRequest(MessageCode.QueryGachaList);
		}

		public static void Gacha(int gachaID)
		{
			ClientHelper.SendRequest(MessageCode.Gacha, gachaID);
		}
		#endregion

		#region 商店
		/// <summary>
		/// With forceQuery true, which is the default, the request is always sent.
		/// </summary>
		public static void QueryShop(int shopID, bool forceQuery = true)
		{
			if (forceQuery)
			{
				ClientHelper.SendRequest(MessageCode.QueryShop, shopID);
			}
			else if (GameManager.getInstance().getConfig().refreshTimeConfig.NeedRefresh("shop" + shopID))
			{
				ClientHelper.SendRequest(MessageCode.QueryShop, shopID);
			}
			else
			{
				// When no refresh is due, no request is sent. A ShopUpdate notification carrying
				// the shop ID is raised locally instead.
				GameEvent e = new GameEvent();
				e.addArgs(shopID);
				ClientNotifier.Instance().NotifyAll(NotifyType.ShopUpdate, e);
			}
		}

		public static void BuyShopItem(int shopID, int shopItemIndex)
		{
			ClientHelper.SendRequest(MessageCode.BuyItem, shopID, shopItemIndex);
		}

		public static void RefreshShop(int shopID)
		{
			ClientHelper.SendRequest(MessageCode.RefreshShop, shopID);
		}
		#endregion

		#region 竞技场
		public static void QueryArena()
		{
			ClientHelper.SendRequest(MessageCode.QueryArena);
		}

		public static void QueryArenaRank()
		{
			// Sends the rank query only when the "arenaRank" refresh is due; otherwise listeners
			// get ArenaRankUpdate with no arguments.
			if (GameManager.getInstance().getConfig().refreshTimeConfig.NeedRefresh("arenaRank"))
			{
				ClientHelper.SendRequest(MessageCode.QueryArenaRank);
			}
			else
			{
				ClientNotifier.Instance().NotifyAll(NotifyType.ArenaRankUpdate, null);
			}
		}

		public static void StartArena(bool isUsingRMB)
		{
			ClientHelper.SendRequest(MessageCode.StartArena, isUsingRMB);
		}

		public static void Challenge(int opponentIndex, int formationGroup)
		{
            // The formation group is sent before the opponent index, the reverse of the parameter
            // order.
            ClientHelper.SendRequest(MessageCode.Challenge, formationGroup, opponentIndex);
		}

		public static void RefreshList()
		{
			ClientHelper.SendRequest(MessageCode.RefreshList);
		}

		public static void CleanCooldown()
		{
			ClientHelper.SendRequest(MessageCode.CleanCooldown);
		}

		public static void GetArenaReward()
		{
			ClientHelper.SendRequest(MessageCode.GetArenaReward);
		}
		#endregion

		#region 杂项
		public static void Tick()
		{
			ClientHelper.SendRequest(MessageCode.Tick);
		}

		public static void SetGuideStep(int step)
		{
			ClientHelper.SendRequest(MessageCode.SetGuideStep, step);
		}

        /// <summary>
        /// Sent without authentication, so it can be used before login.
        /// </summary>
        public static void WriteLog(string logType, string uniqueID)
        {
            ClientHelper.SendRequestNoAuth(MessageCode.WriteLog, false, logType, uniqueID);
        }

		public static void QueryLadder(LadderType ladderType)
		{
			// The refresh key is the enum name plus "Rank"; for example, LadderType.Level checks
			// "LevelRank". The ladder type is sent as its integer value.
			if (GameManager.getInstance().getConfig().refreshTimeConfig.NeedRefresh(ladderType.ToString() + "Rank"))
			{
				ClientHelper.SendRequest(MessageCode.QueryLadder, (int)ladderType);
			}
			else if (ladderType == LadderType.Level)
			{
				ClientNotifier.Instance().NotifyAll(NotifyType.LadderUpdate_Level, null);
			}
			else
			{
				ClientNotifier.Instance().NotifyAll(NotifyType.LadderUpdate_Strength, null);
			}
		}
		#endregion

        #region 特卖活动
        /// <summary>
        /// A positive ID queries that one activity. The default -1, zero and any negative ID query
        /// the whole list instead.
        /// </summary>
        public static void QuerySpecialActivity(int specialActivityID = -1)
        {
            if (specialActivityID > 0)
            {
                ClientHelper.SendRequest(MessageCode.QuerySpecialActivities, specialActivityID);
            }
            else
            {
                ClientHelper.SendRequest(MessageCode.QuerySpecialActivitiyList);
            }
        }

        public static void GetSpecialActivityReward(int specialActivityID, int groupNumber)
        {
            // Sends the activity ID and the reward group number, in that order.
            ClientHelper.SendRequest(MessageCode.GetSecialActivityReward, specialActivityID, groupNumber );
        }

        public static void GetContinuousLoginReward(int specialActivityID, int day)
        {
            // The day number is sent as the second argument to pick which login day's reward is
            // claimed.
            ClientHelper.SendRequest(MessageCode.GetSpecialActivityItem, specialActivityID, day);
        }

        public static void QueryGacha(int specialActivityID)
        {
            ClientHelper.SendRequest(MessageCode.QueryGachaStatus, specialActivityID);
        }

        public static void DailyGacha(int specialActivityID)
        {
            ClientHelper.SendRequest(MessageCode.DailyGacha, specialActivityID);
        }

        public static void GetDailyGachaReward(int specialActivityID)
        {
            ClientHelper.SendRequest(MessageCode.GetDailyGachaReward, specialActivityID);
        }
        #endregion

        #region 传奇战役
        public static void EnterLegend(int legendCampaignID, int group)
        {
            ClientHelper.SendRequest(MessageCode.EnterLegend, legendCampaignID, group);
        }

        public static void OpenLegendCampaignChest(int legendCampaignID)
        {
            ClientHelper.SendRequest(MessageCode.OpenLegendCampaignBox, legendCampaignID);
        }

        public static void OpenLegendChest(int legendID)
        {
            ClientHelper.SendRequest(MessageCode.OpenLegendBox, legendID);
        }

        public static void ResetLegend(int legendID)
        {
            ClientHelper.SendRequest(MessageCode.ResetLegend, legendID);
        }

        #endregion
		#endregion
		
		 public static void ChargeRMB(int rmbIndex)
        {
			// Logs the SDK user ID and channel name before the payment request is sent.
			Debug.Log(ChameleonSDK.getUid() + "-" + ChameleonSDK.getChannelName());
            // The purchase index goes with the payment token, channel name and user ID read from
            // the SDK when the request is built.
            ClientHelper.SendRequest(MessageCode.ChargeRMB, rmbIndex, ChameleonSDK.getPayToken(), ChameleonSDK.getChannelName(), ChameleonSDK.getUid());
        }
		
		/// <summary>
		/// Connects, then sends Login_Fast_New with the new name and password from the Connect
		/// callback, the same pattern as Login.
		/// </summary>
		public static void RegisteNewUser(string ip, int port, string userName, string password)
        {
            GameClient client = GameClient.Instance();
            Action sendLoginRequest = () =>
            {
                ClientHelper.SendRequestNoAuth(MessageCode.Login_Fast_New, false, userName, password);
            };
            client.Connect(ip, port, false, sendLoginRequest);
        }

        /// <summary>
        /// Uses the same Login_Fast_New code as RegisteNewUser and adds oldUserName as a third
        /// argument.
        /// </summary>
        public static void RegisteFastNewUser(string ip, int port, string userName, string password, string oldUserName)
        {
            GameClient client = GameClient.Instance();
            Action sendLoginRequest = () =>
            {
                ClientHelper.SendRequestNoAuth(MessageCode.Login_Fast_New, false, userName, password,oldUserName);
            };
            client.Connect(ip, port, false, sendLoginRequest);
        }

        public static void ReturnPassword(string userName) 
        {
             
        }
		
		#region 新版爬塔
		/// <summary>
		/// Sends the tower difficulty ID only; EnterTowerBattle then sends the formation group.
		/// </summary>
		public static void EnterTower(int towerDifficultyID)
		{
			ClientHelper.SendRequest(MessageCode.EnterTower, towerDifficultyID);
		}
		
		public static void EnterTowerBattle(int group)
		{
			ClientHelper.SendRequest(MessageCode.EnterTowerBattle, group);
		}
		
		public static void ResetTower()
		{
			ClientHelper.SendRequest(MessageCode.ResetTower);
        }

        public static void OpenTowerChest()
        {
            ClientHelper.SendRequest(MessageCode.OpenTowerChest);
        }
		#endregion

        #region 聊天 Begin
        /// <summary>
        /// 发送消息请求
        /// </summary>
        /// <param name="channelTag">聊天频道</param>
        /// <param name="message">消息体</param>
        public static void SendMessage(string channelTag, string message)
        {
            ClientHelper.SendRequest(MessageCode.SendMessage, channelTag, message);
        }

        /// <summary>
        /// 一对一聊天请求
        /// </summary>
        public static void ChatToFriend(Guid targetID, string message)
        {
            ClientHelper.SendRequest(MessageCode.ChatToFriend, targetID, message);
        }

        /// <summary>
        /// 消息记录查询
        /// </summary>
        public static void QueryMessageList(string channelTag)
        {
            ClientHelper.SendRequest(MessageCode.FetchMessageList, channelTag);
        }

        /// <summary>
        /// 查询私聊列表
        /// </summary>
        public static void QueryWhisperList()
        {
            ClientHelper.SendRequest(MessageCode.QueryWhisperList);
        }

        /// <summary>
        /// 查询黑名单
        /// </summary>
        public static void QueryBlackList()
        {
            ClientHelper.SendRequest(MessageCode.QueryBlackList);
        }

        /// <summary>
        /// 添加黑名单
        /// </summary>
        public static void AddBlackList(Guid targetID)
        {
            ClientHelper.SendRequest(MessageCode.AddBlacklist,targetID);
        }

        /// <summary>
        /// 移除黑名单
        /// </summary>
        public static void RemoveBlackList(Guid targetID)
        {
            ClientHelper.SendRequest(MessageCode.RemoveBlacklist, targetID);
        }
    }
        #endregion Chat End
}
