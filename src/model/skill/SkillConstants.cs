/*
 * Holds string constants naming skill events: owner death, attack, HP drop, random, cooldown over,
 * map entry and user click.
 */
namespace model.skill
{
	public class SkillConstants
	{
		public const string EVT_OWNER_DEAD = "dead";

		public const string EVT_OWNER_ONATK = "atk";

		public const string EVT_OWNER_HPLOWER = "hplower";

		public const string EVT_RANDOM = "rand";

		public const string EVT_CD_OVER = "cdover";

		public const string EVT_OWNER_ENTERMAP = "entMap";

		public const string EVT_USER_CLICK = "userClick";
	}
}
