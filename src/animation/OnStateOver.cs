/*
 * A delegate type that takes the finished BaseAnimationState and returns no value.
 */
namespace animation
{
	public delegate void OnStateOver(BaseAnimationState state);//当状态结束后执行的回调
}
