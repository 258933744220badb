using System.ComponentModel;

namespace CYMEZO.Game
{
	[DefaultValue(GameValueType.Unknown)]
	public enum GameValueType
	{
		/// <summary>
		/// Later values are implicit: Money is 1 and GachaPoint_SA is 10, so an inserted member
		/// shifts every later number.
		/// </summary>
		Unknown = 0,
		Money,				//金币
		RMB,				//钻石
		RMBTradable,		//可交易钻石
		Exp,				//经验
		Energy,				//体力
		PvPToken,			//PvP货币
		Wine,			//英雄进化用物品 BOSS掉落
		GachaPoint,			//常规抽卡付费积分
		TowerToken,			//中级副本中获取的货币
		GachaPoint_SA,		//指定时间抽卡限定积分
		None = Unknown

	}
}
