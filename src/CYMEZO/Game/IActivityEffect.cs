/*
 * Declares an effect applied to an Activity using a list of string values.
 */
using System.Collections.Generic;

namespace CYMEZO.Game
{
	/// <summary>
	/// Activity效果器，显示在调用Gamer.ApplyEffect时使用
	/// </summary>
	public interface IActivityEffect
	{
		void ApplyEffect(Activity activity, List<string> methodValues);
	}
}
