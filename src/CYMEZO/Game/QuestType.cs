/*
 * Quest categories; the DefaultValue attribute marks Unknown, value 0, as the default.
 */
using System.ComponentModel;

namespace CYMEZO.Game
{
	[DefaultValue(QuestType.Unknown)]
	public enum QuestType
	{
		Unknown = 0,
		Main = 1,
		Daily,
		Activity
	}
}
