/*
 * Holds one player's profile values (name, scores, clan, gem count, protection time, country, sex
 * flag) behind plain get/set pairs, with no checks and no derived values. The user ID can only be
 * given to the constructor, because it has no setter.
 */
namespace model
{
	public class User
	{
		private string userName;
		private int levelScore;
		private int score;
		private int clanID;
		private int usrID;
		private int GemNum;
		private string clanName;
		private int protectTime;
		private int country;
		private int officialScore;
		private bool sex;

		/// <summary>
		/// Only the ID, official score and sex flag are set here. The name and clan name stay null
		/// and the other numbers stay 0 until their setters run.
		/// </summary>
		public User (int userID)
		{
			usrID = userID;
			officialScore = 0;
			sex = false;
		}

		/// <summary>
		/// Returns the stored flag as is, so a new User reads false until setSex(true) is called.
		/// </summary>
		public bool isGirl ()
		{
			return sex;
		}

		public void setSex (bool sex)
		{
			this.sex = sex;
		}

		public int getCountry ()
		{
			return country;
		}

		public void setCountry (int country)
		{
			this.country = country;
		}

		public int getUsrID ()
		{
			return usrID;
		}

		public int getProtectTime ()
		{
			return protectTime;
		}

		public void setProtectTime (int protectTime)
		{
			this.protectTime = protectTime;
		}

		public int getClanID ()
		{
			return clanID;
		}

		public void setClanID (int clanID)
		{
			this.clanID = clanID;
		}

		public string getClanName ()
		{
			return clanName;
		}

		public void setClanName (string clanName)
		{
			this.clanName = clanName;
		}

		public string getUserName ()
		{
			return userName;
		}

		public void setUserName (string usrName)
		{
			this.userName = usrName;
		}

		public void setLevelScore (int levelScore)
		{
			this.levelScore = levelScore;
		}

		public int getLevelScore ()
		{
			return levelScore;
		}

		public int getScore ()
		{
			return score;
		}

		public void setScore (int score)
		{
			this.score = score;
		}

		public int getOfficialScore ()
		{
			return officialScore;
		}

		public void setOfficialScore (int officialScore)
		{
			this.officialScore = officialScore;
		}

		public int getGemNum ()
		{
			return GemNum;
		}

		public void setGemNum (int GemNum)
		{
			this.GemNum = GemNum;
		}
	}
}
