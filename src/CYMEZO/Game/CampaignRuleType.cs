/*
 * Numbers campaign team rules 1 to 31, with None at 0, and campaign kinds. The star, rank and
 * level rules each use a GreaterThan, LessThan, EqualTo triple, at 10–12, 13–15 and 19–21.
 */
namespace CYMEZO.Game
{
	public enum CampaignRuleType
	{
		None						= 0,
		AllFemale					= 1,
		AllMale						= 2,
		AllShu						= 3,
		AllWei						= 4,
		AllWu						= 5,
		AllQun						= 6,
		Number						= 7,
		IncName						= 8,
		ExcName						= 9,
		StarGreaterThan				= 10,
		StarLessThan				= 11,
		StarEqualTo					= 12,
		RankGreaterThan				= 13,
		RankLessThan				= 14,
		RankEqualTo					= 15,
		AllStr						= 16,
		AllAgi						= 17,
		AllInt						= 18,
		LevelGreaterThan			= 19,
		LevelLessThan				= 20,
		LevelEqualTo				= 21,
		AtLeastOneFemale			= 22,
		AtLeastOneMale				= 23,
		NoShu						= 24,
		NoWei						= 25,
		NoWu						= 26,
		NoQun						= 27,
		NoHan						= 28,
		AtLeastOneStr				= 29,
		AtLeastOneAgi				= 30,
		AtLeastOneInt				= 31,
	}

	public enum CampaignType
	{
		Normal						= 0,
		TimeLimit					= 1,
		Elite						= 2,
		/// <summary>
		/// Main and Story are the normal (main story) campaigns.
		/// </summary>
		Main = Normal,
		Story = Normal
	}
}
