/*
 * A scene-switch loader that is started, updated, and polled for progress and completion.
 */
namespace CYMEZO.Scene
{
	//场景切换
	public interface ISceneLoader
	{
		void Start();
		void Update();
		int  currentProgress();
		int totalProgress();
		bool isDone();
		bool isStart();
	}
}
