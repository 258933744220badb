/*
 * Level kinds with implicit values from 0 to 4, with LV_NONE last.
 */
namespace model
{
	/**
	 * LevelType
	 */
	public enum LevelType
	{
		LV_NORMAL,
		LV_ARENA,
		LV_ELITE,
		LV_ACTIVE,
		LV_NONE
	}
}
