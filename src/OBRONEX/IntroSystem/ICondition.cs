using UnityEngine;

namespace OBRONEX.IntroSystem
{
	/// <summary>
	/// A gate a Step checks before it may run.
	/// </summary>
	public interface ICondition
	{
		/// <summary>
		/// Matcher  条件匹配执行器
		/// 执行匹配的意思是: 引导进行之前需要符合的条件
		/// </summary>
		/// <param name="step">Step.</param>
		bool match(int step, string currentUID);
		
		/// <summary>
		/// Raises the condition over event.
		/// </summary>
		void onConditionOver();
	}
}
