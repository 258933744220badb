/*
 * A progress node that is polled for current and total progress and for whether it has started or
 * finished.
 */
namespace CYMEZO.Scene
{
	//进度节点
	public interface ISceneProgress
	{
		int  currentProgress();
		int totalProgress();
		bool isDone();
		bool isStart();
	}
}
