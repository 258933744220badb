/*
 * Equipment slots: None is 0, and Weapon through Trinket count up from 1 to 6.
 */
namespace CYMEZO.Game
{
	public enum ItemEquipSlotType
	{
		None = 0,
		Weapon,
		Head,
		Chest,
		Foot,
		Hand,
		Trinket
	}
}
