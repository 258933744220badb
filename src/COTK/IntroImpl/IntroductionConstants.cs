/*
 * Names the UI event identifiers that conditions compare against; for example, FormationCondition
 * matches only ON_OPENFORMATION.
 */
namespace COTK.IntroImpl
{
    /// <summary>
    /// The fields are static readonly rather than const, so they cannot serve as switch case
    /// labels; comparisons use == or Equals.
    /// </summary>
    public static class IntroductionConstants
    {
		public static readonly string ON_LOSE =  "onLose";
		public static readonly string ON_WIN = "onWin";
		public static readonly string MAIN_SCENE = "mainScene";
        public static readonly string ON_BATTLE = "onBattle";
        public static readonly string ON_GACHA = "onGacha";
		public static readonly string ON_GACHASHOWOVER = "gachaShowOver";
		public static readonly string ON_GACHARESULT = "gachaResult";
        public static readonly string ON_LEVELUP = "onLevelUp";
        public static readonly string ON_SCENE_CONQUER = "onConquer";
        public static readonly string ON_SCENE_ENTER = "onEnter";
        public static readonly string ON_BATTLE_ENTER = "onBattleGoClick";
        public static readonly string ON_PROMOTION = "onPromote";
        public static readonly string ON_OPENFORMATION = "openFormation";
        public static readonly string ON_NEWRWARDMAIL = "onNewRewardMail";
		public static readonly string ON_HASHEROBATTLE = "onNewHeroBattle";
		public static readonly string ON_BREAKABLE =  "onBreakable";
		public static readonly string ON_FRAGMENTCLICK = "onFragmentClick";
        public static readonly string ON_ONHEROPACKAGEFULL = "onHeroPackageFull";

        /// <summary>
        /// The last four values drop the "on" prefix the others use. Comparisons are exact, so
        /// callers must send these strings as they are.
        /// </summary>
        public static readonly string ON_ONHERORANKABLE = "rankable";
        public static readonly string ON_ONHEROEVOLVE = "evolvable";
        public static readonly string ON_ONHEROEQUIP = "forwardEquipt";
        /// <summary>
        /// Holds a {0} placeholder, so it equals an actual event only after string.Format fills the
        /// slot.
        /// </summary>
        public static readonly string ON_ONHEROINFO = "OnHeroInfoOpen[{0}]";
    }
}
