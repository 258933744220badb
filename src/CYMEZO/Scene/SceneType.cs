/*
 * Scene identifiers with fixed values: PREPARE 0, LOGIN 1, FARM 2, ARENA 3.
 */
namespace CYMEZO.Scene
{
	public enum SceneType
	{
		PREPARE	= 0,
		LOGIN	= 1,
		FARM	= 2,
		ARENA	= 3
	}
}
