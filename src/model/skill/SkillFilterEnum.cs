namespace model.skill
{
	/// <summary>
	/// Members are numbered implicitly in declaration order, so new filters belong at the end to
	/// keep existing values.
	/// </summary>
	public enum SkillFilterEnum
	{
		// 多个单位
		WHOLE_UNIT,
		// 本体
		WHOLE_HERO,
		// 所有
		WHOLE_ENTITY,
		// 随机单位, 根据多个单位获取单个随机单位
		RANDOM_UNIT,
		/// <summary>
		/// RANDOM_HERO and RANDOM_ENTITY sit between RANDOM_UNIT and OWNER_FILTER and share that
		/// numbering.
		/// </summary>
		RANDOM_HERO,
		RANDOM_ENTITY,
		// 和所有者保持一致
		OWNER_FILTER,
		// 当前目标
		CURRENT_TARGET,
		// 随机可攻击目标
		RANDOM_ATTACKABLE,
		// 所有攻击目标
		WHOLE_ATTACKABLE,
        // 矩形范围内，以owner为起点
        RECT_FILTER,
        // 路程的第n个
        FIRST_INPATH,
        // 后排
        BACKROW_FILTER
        
    }
}
