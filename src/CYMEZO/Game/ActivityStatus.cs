/*
 * Activity states 0 to 5 plus Unknown at 9; ActivityType has only Unknown, at 0.
 */
namespace CYMEZO.Game
{
	public enum ActivityStatus
	{
		Waiting						= 0,
		Open						= 1,
		Ongoing						= 2,
		Closed						= 3,
		Reward						= 4,
		Pause						= 5,
		Unknown						= 9
	}

	public enum ActivityType
	{
		Unknown						= 0,
	}
}
