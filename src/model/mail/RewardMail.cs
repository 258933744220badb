/*
 * Mail subclass that adds a reward field and a claimed flag.
 */
using UnityEngine;

namespace model.mail
{
	public class RewardMail : Mail
	{
	    protected IReward reward;	//附件物品任务等
		protected bool markGet;//附件是否已经领取
		public RewardMail():base()
		{
			
		}
	}
}
