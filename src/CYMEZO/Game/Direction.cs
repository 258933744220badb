/*
 * Five positions numbered from 0. This Direction is separate from AnimationOrTween.Direction, so
 * code that imports both namespaces must qualify the name.
 */
namespace CYMEZO.Game
{
	/// <summary>
	/// 战斗排列
	/// </summary>
	public enum Direction
	{
		Middle						= 0,
		Up							= 1,
		Down						= 2,
		Left						= 3,
		Right						= 4,
	
	}
}
