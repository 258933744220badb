namespace COTK.Models
{
	/// <summary>
	/// Set in hex, so PVE is 0 and PVP is 1.
	/// </summary>
	public enum LINEBATTLETYPE
	{
		BATTLE_PVE = 0x0000,
		BATTLE_PVP = 0x0001
	}

	/// <summary>
	/// Line indexes 0 to 2, plus ALL = 3 meaning every line.
	/// </summary>
	public enum BattleLine
	{
		UP = 0,
		MIDDLE = 1,
		DOWN = 2,
		ALL = 3
	}

	//PVE的模式，PVP disable
	public enum BattleMode
	{
		BATTLE_PVE = 0,
		BATTLE_PVP = 1,
		BATTLE_LEGEND = 2,
		BATTLE_TOWER = 3,
		/// <summary>
		/// BATTLE_TRAINING is a mode of its own. The other names below are the campaign (PVE) battle.
		/// </summary>
		BATTLE_TRAINING = 4,
		BATTLE_NORMAL = BATTLE_PVE,
		BATTLE_MAIN_LINE = BATTLE_PVE,
		BATTLE_NEWSTORY = BATTLE_PVE
	}
}
