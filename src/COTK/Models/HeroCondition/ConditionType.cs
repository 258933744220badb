/*
 * Two enums in separate namespaces. Both start at 1, so their default value 0 names no member.
 */
using COTK.Models.HeroCondition;


namespace COTK.Models.HeroCondition{
	public enum ConditionType
	{
		NUM_CONSTRAINT  = 1,
		EXCEPT_TYPE     = 2,
		NAME_SPCIFIED   = 3
	}
}

namespace COTK.Models{
    public enum HeroListMode
    {
        NORMAL = 1,
        FRAGMENTS = 2,
        GALLERY = 3,
        SELL = 4
    }
}
