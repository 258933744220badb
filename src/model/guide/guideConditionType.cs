/*
 * Guide condition kinds with explicit values; 0 to 11 share names and numbers with
 * guideResultType.
 */
using ProtoBuf;

namespace model.guide
{
	public enum guideConditionType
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
		
		BaseLevelMore = 12, //大于某基地等级
		
		BaseLevelLess = 13, //小于基地等级
		
		containerLeftRoom = 14, //剩余空间大于百分之某

		/// <summary>
		/// Skips from 14 to 16, the same value as guideResultType's daliyPresent.
		/// </summary>
		daliyPresent = 16
	}
}
