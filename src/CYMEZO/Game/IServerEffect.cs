using System.Collections.Generic;
using CYMEZO.Game;

namespace CYMEZO.Game
{
	/// <summary>
	/// ServerData效果器，在调用SpecialActivity.ApplyEffect时使用。
	/// </summary>
	public interface IServerEffect
	{
		//返回操作次数
		int ApplyEffect(ServerData server, SpecialActivity activity, List<string> methodValues);
	}
}
