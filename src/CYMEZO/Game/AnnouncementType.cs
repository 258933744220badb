/*
 * The DefaultValue attribute only records metadata; Unknown is also the language default because
 * it is 0.
 */
using System.ComponentModel;

namespace CYMEZO.Game
{
	[DefaultValue(AnnouncementType.Unknown)]
	public enum AnnouncementType
	{
		Unknown						= 0,
		SystemTop					= 1,
		Text						= 2,
	}
}
