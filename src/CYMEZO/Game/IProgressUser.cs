using System.Collections.Generic;
using CYMEZO.Game;

namespace CYMEZO.Game
{
	/// <summary>
	/// 能够进行 IProgress操作的实体
	/// </summary>
	/// <typeparam name="T">实现IProgress的类型</typeparam>
	public interface IProgressUser<T>
		where T : IProgress
	{
		/// <summary>
		/// ProgressType is read-only, so each implementer fixes which kind of progress it holds.
		/// </summary>
		ProgressType ProgressType
		{ get; }

		/// <summary>
		/// T must implement IProgress, so every entry exposes SourceID, ObjectiveList and IsPause.
		/// </summary>
		List<T> ProgressList
		{ get; set; }
		
		/// <summary>
		/// 每种ProgressTrackerID的Progress
		/// Key是ObjectiveTracker的TrackerID
		/// Value是Progress.SourceIDList
		/// </summary>
		Dictionary<string, List<int>> ProgressTrackTable
		{ get; set; }
	}
}
