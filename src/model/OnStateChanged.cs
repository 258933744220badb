/*
 * A delegate type that receives a BattleUnitState and returns nothing.
 */
namespace model
{
	public delegate void OnStateChanged(BattleUnitState unitState);
}
