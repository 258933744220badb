namespace model.skill
{
	public class Constants
	{
		/// <summary>
		/// Trigger IDs the arena factory handles itself. They are the SkillTriggerEnum values: in the
		/// arena a user-click skill fires when the fury is full, and HIT is OWNER_HIT.
		/// </summary>
		public enum SkillTrigger
		{
			HIT = SkillTriggerEnum.OWNER_HIT,
			FURYTRIGGER = SkillTriggerEnum.USER_CLICK
		}
	}
}
