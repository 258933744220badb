/*
 * Holds one mail message parsed from an XML mail element and exposes its fields through
 * properties. initData must run before the reward getters mean anything. It fills the header
 * fields first, then uses the mailtype attribute to decide whether the mail carries a reward and
 * which reward fields to read. Reward fields that don't match the parsed reward type keep their
 * defaults: RewardHeroID, RewardHeroExp and RewardArenaPoints read zero, and GameResources reads
 * null, unless that kind was parsed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

namespace model.mail
{
	public class Mail
	{
		protected int mailID;
		protected string title;
		protected string message;
		protected string fromName;
		protected string fromTime;
		/// <summary>
		/// Not set by initData; only the ReserveTime setter writes it.
		/// </summary>
		protected string reserveTime;
		protected bool markRead;
		
		/// <summary>
		/// True for every mail type other than NormalMail, and only then are the reward fields
		/// below parsed.
		/// </summary>
		protected bool haveReward;
		protected bool markGotReward;
		protected RewardType rewardType;
		protected int rewardHeroID;
		protected int rewardHeroExp;
		protected int rewardArenaPoints;
		
		/// <summary>
		/// Created only for ResourceReward mails; maps each resource type to a positive count.
		/// </summary>
		protected Dictionary<GameResource,int> gameResources;
		
		public Mail ()
		{
		}
		
		public void initData(XmlNode node)
		{
			XmlNode mailNode = node;
			
			// mailID, mailFromTime and mailRead are required, since a missing attribute makes
			// .Value throw NullReferenceException; title, content and sender fall back to empty
			// strings.
			mailID = int.Parse(mailNode.Attributes["mailID"].Value);
			if(mailNode.Attributes["mailTitle"]!=null)
				title = mailNode.Attributes["mailTitle"].Value;
			else title = string.Empty;
			if(mailNode.Attributes["mailCtt"]!=null)
				message = mailNode.Attributes["mailCtt"].Value;
			else message = string.Empty;
			if(mailNode.Attributes["mailFrom"]!=null)
				fromName = mailNode.Attributes["mailFrom"].Value;
			else fromName = string.Empty;
			fromTime = mailNode.Attributes["mailFromTime"].Value;
			
			// bool.Parse accepts only true or false, ignoring case and surrounding whitespace, so
			// a value such as 1 throws FormatException.
			markRead = bool.Parse(mailNode.Attributes["mailRead"].Value);
			
			MailType mailType = (MailType)(int.Parse(mailNode.Attributes["mailtype"].Value));
			if(mailType==MailType.NormalMail)
			{
				haveReward = false;
			}
			else
			{
				haveReward = true;
				markGotReward = bool.Parse(mailNode.Attributes["mailGotReward"].Value);
				
				rewardType = (RewardType)(int.Parse(mailNode.Attributes["rewardType"].Value));
				
				// Only the attributes of the matching reward type are read: a HeroReward mail
				// reads rewardHeroID but leaves rewardHeroExp at 0.
				if(rewardType==RewardType.HeroRewardWithLevel)
				{
					rewardHeroID = int.Parse(mailNode.Attributes["rewardHeroID"].Value);
					rewardHeroExp = int.Parse(mailNode.Attributes["rewardHeroExp"].Value);
				}
				else if(rewardType==RewardType.HeroReward)
				{
					rewardHeroID = int.Parse(mailNode.Attributes["rewardHeroID"].Value);
				}
				else if(rewardType==RewardType.ArenaPointReward)
				{
					rewardArenaPoints = int.Parse(mailNode.Attributes["rewardArenaPoint"].Value);
				}
				else if(rewardType==RewardType.ResourceReward)
				{
					gameResources = new Dictionary<GameResource,int>();
					XmlNodeList resourceNodeList = mailNode.SelectNodes("resource");
					if(resourceNodeList!=null)
					{
					foreach(XmlNode resourceNode in resourceNodeList)
					{
						int count = int.Parse(resourceNode.Attributes["resourceCount"].Value);
						GameResource resourceName = (GameResource)(int.Parse(resourceNode.Attributes["resourceName"].Value));
						// Counts of zero or below are skipped, but Dictionary.Add throws
						// ArgumentException if one resource appears twice with positive counts.
						if(count>0)
							gameResources.Add(resourceName,count);
					}
					}
				}
			}
			
		}
		
		public Dictionary<GameResource,int> GameResources
		{
			get{
			return gameResources;
			}
		}
		
		public int RewardHeroID
		{
			get{
			return rewardHeroID;
			}
		}
		
		public int RewardHeroExp 
		{
			get{
			return rewardHeroExp;
			}
		}
		
		public RewardType GetRewardType
		{
			get{
			return rewardType;
			}
		}
		
		public int RewardArenaPoints
		{
			get{
				return rewardArenaPoints;
			}
		}
		
		public int MailID 
		{
			get{
			return this.mailID;
			}
			set{
			mailID = value;
			}
		}
		
		public string Title
		{
			get{
			return this.title;
			}
			set{
			title = value;
			}
		}
		
		public string Message 
		{
			get{
			return this.message;
			}
			set{
			message = value;
			}
		}
		
		public string FromName
		{
			get{
			return this.fromName;
			}
			set{
			fromName = value;
			}
		}
		
		public string FromTime 
		{
			get{
			return this.fromTime;
			}
			set{
			fromTime = value;
			}
		}
		
		public string ReserveTime
		{
			get{
			return this.reserveTime;
			}
			set{
			reserveTime = value;
			}
		}
		
		public bool MarkRead 
		{
			get{
			return this.markRead;
			}
			set{
			markRead = value;
			}
		}
		
		public bool HaveReward
		{
			get{
			return this.haveReward;
			}
			set{
			haveReward = value;
			}
		}
		
		public bool MarkGotReward
		{
			get{
			return this.markGotReward;
			}
			set{
			markGotReward = value;
			}	
		}
	}
}
