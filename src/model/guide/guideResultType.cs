/*
 * Guide result kinds; 0 to 11 mirror guideConditionType, feature openings start at 12, then daily
 * present at 16 and buyGem at 17.
 */
namespace model.guide
{
	public enum guideResultType
	{
		buildEntity = 0,

		updateEntity = 1,

		buildUnit = 2,

		updateUnit = 3,

		buildHero = 4,
		
		updateHero = 5,

		buildItem = 6,
		
		updateItem = 7,
		
		achivement = 8,

		story = 9,
		
		containerEntitySize = 10,

		containerEntityCapcity = 11,
		
		clanOpen = 12,
		
		arenaOpen = 13,
		
		gachaOpen = 14,
		
		trainOpen = 15,

		daliyPresent = 16,

		buyGem = 17
	}
}
