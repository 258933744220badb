/*
 * Pins the values the shared Calculation singleton returns for experience tables, level-up energy,
 * energy over time, money buys, elite resets, payments and prices, each test asserting worked
 * numbers against one formula. The constructor initializes the singleton again before every test.
 * xUnit builds a new instance of the test class for each test, while the static field keeps one
 * Calculation for all of them.
 */
using System;
using CYMEZO.Game;
using Xunit;

namespace Game.Tests
{
    /// <summary>The formulas in Calculation that set costs, limits and level thresholds.</summary>
    public class CalculationTests
    {
        /// <summary>
        /// Instance() hands back the one Calculation that every test shares, and the field is
        /// static, so all tests read the same object.
        /// </summary>
        static readonly Calculation calc = Calculation.Instance();

        public CalculationTests()
        {
            // xUnit runs this constructor before each test, so Initialize is called again on the
            // shared instance ahead of every set of assertions.
            calc.Initialize();
        }

        [Fact]
        public void GamerLevelExpFollowsTheTableAndInterpolatesBetweenFifthLevels()
        {
            Assert.Equal(0, calc.GetLevelExp(1));
            Assert.Equal(150, calc.GetLevelExp(4));
            Assert.Equal(200, calc.GetLevelExp(5));
            Assert.Equal(336, calc.GetLevelExp(7));
            Assert.Equal(600, calc.GetLevelExp(10));
            Assert.Equal(712, calc.GetLevelExp(11));
            Assert.Equal(160000, calc.GetLevelExp(GlobalVar.MaxGamerLevel));
            // Level 0 and one past GlobalVar.MaxGamerLevel fall outside the table and return -1
            // rather than throwing.
            Assert.Equal(-1, calc.GetLevelExp(GlobalVar.MaxGamerLevel + 1));
            Assert.Equal(-1, calc.GetLevelExp(0));
            // The second argument switches to the VIP table, which also returns -1 for level 0.
            Assert.Equal(300, calc.GetLevelExp(3, ExpType.VIP));
            Assert.Equal(-1, calc.GetLevelExp(0, ExpType.VIP));
        }

        [Fact]
        public void LevelUpRestoresEachNewLevelInEnergyDoubledAboveTen()
        {
            // From level 9 to 12 the gamer gains levels 10, 11 and 12. Level 10 counts as 10, and
            // 11 and 12 are doubled to 22 and 24, giving 56 in all. Equal from and to levels give
            // 0.
            Assert.Equal(10 + 22 + 24, calc.GetGamerLevelUpRestoreEnergy(9, 12));
            Assert.Equal(0, calc.GetGamerLevelUpRestoreEnergy(12, 12));
        }

        [Fact]
        public void EnergyRestoresOnePointPerStartedSixMinutesUpToTheMax()
        {
            DateTime start = new DateTime(2026, 1, 1, 10, 0, 0);
            // Thirteen minutes span three started six-minute periods (0-6, 6-12 and 12-13), so 3
            // points. Two days would give far more than 100, so the third argument caps the
            // result.
            Assert.Equal(3, calc.CalculateEnergy(start.AddMinutes(13), start, 100));
            Assert.Equal(100, calc.CalculateEnergy(start.AddDays(2), start, 100));
        }

        [Fact]
        public void BuyingMoneyInABatchStopsAtThePriceStepAndTheVipLimit()
        {
            // VIP 2 allows 20 buys; buys 1 to 3 cost 20 each, so a batch from buy 1 is 3 buys.
            Assert.Equal(3, calc.GetDailyLeftTime(1, 2));
            // Three buys at 20 each give 60.
            Assert.Equal(60, calc.GetBuyMoneySerialCost(1, 2));
            // VIP 0 allows one buy; past it nothing more is sold.
            Assert.Equal(10, calc.GetBuyMoneySerialCost(0, 0));
            Assert.Equal(0, calc.GetBuyMoneySerialCost(2, 0));
            // Level 50 is worth 15000 a buy, times the multiplier 0.95 + 0.5 * times.
            Assert.Equal(14250, calc.GetDailyBuyMoneyValue(50, 0));
            Assert.Equal(29250, calc.GetDailyBuyMoneyValue(50, 2));
            // Times 1, 2 and 3 give multipliers of 1.45, 1.95 and 2.45 on 15000, that is 21750,
            // 29250 and 36750. This is the batch of three buys from buy 1 at VIP 2.
            Assert.Equal(21750 + 29250 + 36750, calc.GetBuyMoneySerialValue(50, 1, 2));
        }

        [Fact]
        public void EliteResetCostRisesWithTheResetsAlreadyMade()
        {
            // Costs rise by 20 for resets 0 to 4 (20 up to 80), hold at 100 for 5 to 10, and reach
            // 200 at 11.
            Assert.Equal(20, calc.GetEliteCampaignResetCost(0));
            Assert.Equal(80, calc.GetEliteCampaignResetCost(4));
            Assert.Equal(100, calc.GetEliteCampaignResetCost(5));
            Assert.Equal(100, calc.GetEliteCampaignResetCost(10));
            Assert.Equal(200, calc.GetEliteCampaignResetCost(11));
            // The allowed resets for the argument are 0 at 1 and 14 at 20.
            Assert.Equal(0, calc.GetEliteCampaignResetTimes(1));
            Assert.Equal(14, calc.GetEliteCampaignResetTimes(20));
        }

        [Fact]
        public void PaymentAmountIsATenthOfTheGemsExceptTheFirstProduct()
        {
            Assert.Equal(25, calc.GetPayAmount(0));
            Assert.Equal(98, calc.GetPayAmount(4));
            // Product 99 matches no product and pays 0.
            Assert.Equal(0, calc.GetPayAmount(99));
        }

        [Fact]
        public void PricesRoundHalvesToEvenOrUpAsEachFormulaSays()
        {
            // Price 5 halved is 2.5, which rounds to the even 2, and 7 halved is 3.5, which rounds
            // to the even 4. Six of the price-5 item give 30, halved to 15.
            Assert.Equal(2, calc.GetItemSellPrice(new ItemSource { Price = 5 }, 1));
            Assert.Equal(4, calc.GetItemSellPrice(new ItemSource { Price = 7 }, 1));
            Assert.Equal(15, calc.GetItemSellPrice(new ItemSource { Price = 5 }, 6));
            Assert.Equal(800, calc.GetQuestRewardMoney(5));
            Assert.Equal(2500, calc.GetQuestRewardMoney(10));
            Assert.Equal(30, calc.GetDailyQuestLevel(37));
        }
    }
}
