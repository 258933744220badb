/*
 * Integer codes 0, 1 and 2 for active, passive and leader skills, plus TOTAL_SKILL.
 */
namespace COTK.Models
{
    public static class SkillConstants
    {
        public static int SKILL_ACTIVE = 0;
        public static int SKILL_PASSIVE = 1;
        public static int SKILL_LEADER = 2;
        public static int TOTAL_SKILL = 3;
    }
}
