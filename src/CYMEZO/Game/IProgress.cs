using System;
using System.Collections.Generic;

namespace CYMEZO.Game
{
	public interface IProgress
	{
		/// <summary>
		/// 工人或者活动的原数据ID
		/// </summary>
		int SourceID
		{ get; set; }
		
		/// <summary>
		/// Objectives here are ProgressObjective, the tracked form, rather than plain Objective.
		/// </summary>
		List<ProgressObjective> ObjectiveList
		{ get; set; }

		/// <summary>
		/// 是否停止
		/// </summary>
		bool IsPause
		{ get; set; }
	}

}
