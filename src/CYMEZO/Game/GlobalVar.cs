/*
 * Holds game-wide limits and tuning values as public static fields, which any code can read or
 * reassign at runtime. Calculation reads MaxGamerLevel when it builds the gamer experience table
 * and EnergyRestoreDuration when it restores energy.
 */
using DrasaNia.Framework;

namespace CYMEZO.Game
{
    public class GlobalVar
    {
        /// <summary>
        /// Has no initializer, so it is 0 until set.
        /// </summary>
        public static int DailyRenewHour;

        /// <summary>
        /// Read only when Calculation.Initialize runs, so a change made afterwards does not extend
        /// the gamer experience table.
        /// </summary>
        public static int MaxGamerLevel = 70;
        public static int MaxMobLevel = 120;
        public static int InitialMaxRoleLevel = 40;
        /// <summary>
        /// Matches the highest key in Calculation's VIP experience table.
        /// </summary>
        public static int MaxVIPLevel = 15;
        public static int MaxMoney = 10000000;
        public static int MaxBagSlot = 30;
        public static int MaxBankSlot = 30;
        public static int MaxQuestNumber = 20;
        public static int MaxChatMessageLength = 55;
        public static int MaxFriendNumber = 30;
        public static int MaxBlackListNumber = 30;
        public static int MaxLadderRank = 200;
        public static int MaxPurifyLevel = 2;
        public static int MinPurifyEquipLevel = 30;
        public static int MaxDailyQuestNumber = 3;

        public static int InitialHeroSlotNumber = 20;
        public static int MaxHeroSlotNumber = 500;
        public static int MaxFormationColumn = 3;
        public static int MaxHeroForgeMaterialStarLevel = 4;

        public static int FormationUnlockVIPLevel = 8;

        public static int MinChatLevel = 5;
        public static int MaxChatMessageQueueLength = 50;
        public static int MaxChatWhisperQueueLength = 20;
        public static int MinArenaLevel = 15;
        public static int MaxArenaWinTimes = 5;
        public static int MaxArenaLoseTimes = 3;
        public static int MaxArenaHistoryRecordNumber = 10;
        public static int ArenaLoseWaitTime = 10;
        public static int MaxArenaOpponentNumber = 5;
        public static int AutoCampaignRMBCost = 10;
        /// <summary>
        /// Calculation divides this by 60 in integer math, so 360 gives 6 minutes per energy point;
        /// values under 60 make the divisor zero.
        /// </summary>
        public static int EnergyRestoreDuration = 360;
        public static int AddicatedMinutes = 300;
        public static int HalfAddicatedMinutes = 300;
        public static int MaxInputNumber = 999;
        public static int BatchUpdateTime = 120;
        public static int BuyRestoreEnergy = 120;
        public static int CostGamerChangeName = 100;
        public static int MinGamerLevel_Shop = 1;
        public static int MaxShopDailyRefreshTimes = 10;
        public static int TimeFix = 10;
        public static int MaxSellHeroNumber = 25;
        public static int MaxMailQuerySize = 50;
        public static int RefreshDailyQuestVIPLevel = 2;
        /// <summary>
        /// These three values are repeated as literals in Calculation.GetRequireLevel, so both
        /// places must stay in step.
        /// </summary>
        public static int TowerDifficultyEasyRequireLevel = 21;
        public static int TowerDifficultyNormalRequireLevel = 31;
        public static int TowerDifficultyHardRequireLevel = 41;
        public static string ChannelWorld = "1:0";
        public static string ChannelGuide = "t:0";
        public static int SendMessagePrice = 5;
        public static int ChatMessageInterval = 3;
    }
}
