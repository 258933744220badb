namespace animation.anims
{
	//动画事件回调
	public delegate void AnimEventHandler();
}
