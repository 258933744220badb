namespace model.skill
{
	/// <summary>
	/// Values are implicit, from OWNER_DEAD = 0 to NOCONDITION = 13. Adding a member anywhere but
	/// the end renumbers the members that follow.
	/// </summary>
	public enum SkillTriggerEnum
	{
		/// <summary>
		/// 持有者死亡
		/// </summary>
		OWNER_DEAD,
		/// <summary>
		/// 持有者受伤
		/// </summary>
		OWNER_HIT,
        /// <summary>
        ///持有者被击
        /// </summary>
        OWNER_ONHIT,
		/// <summary>
		/// CD到0时
		/// </summary>
		CD,
		/// <summary>
		/// 血量低于指定值
		/// </summary>
        OWNER_HPLOWER,
        /// <summary>
        /// 进入地格
        /// </summary>
        OWNER_ENTERPLANE,
        /// <summary>
        /// 概率触发
        /// </summary>
        RANDOM_TRIGGER,
        /// <summary>
        /// 点击触发
        /// </summary>
        USER_CLICK,
        /// <summary>
        /// 被致命一击
        /// </summary>
        OWNER_BECRITHIT,
        /// <summary>
        /// 被秒杀
        /// </summary>
        OWNER_DEADLYHIT,
        /// <summary>
        /// 致命一击
        /// </summary>
        OWNER_CRITHIT,
        /// <summary>
        /// 血量大于指定值
        /// </summary>
        OWNER_HPHIGHER,
        /// <summary>
        /// 无触发条件
        /// </summary>
        NOCONDITION
    }
}
