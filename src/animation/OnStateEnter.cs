/*
 * A delegate type that takes the BaseAnimationState involved and returns nothing.
 */
namespace animation
{
	public delegate void OnStateEnter(BaseAnimationState state);//当状态开始后执行的回调
}
