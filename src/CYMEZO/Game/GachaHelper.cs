/*
 * Works out how many gacha pulls a gamer can afford and what a pull costs.
 */
using System;
using DrasaNia.Framework;

namespace CYMEZO.Game {
  public static class GachaHelper {

    public static int GetGachaTimes(this Gamer gamer, GachaSource gachaSource, bool useRange = true) {
      if (gachaSource == null) return 0;
      // The gamer's balance of CostType is divided by CostValue through DivideLess; with useRange,
      // GetBetween holds the count between MinGachaNumber and MaxGachaNumber.
      var times = GameValueHelper.Get(gamer.ValueList, gachaSource.CostType).DivideLess(gachaSource.CostValue);
      return useRange ? MathHelper.GetBetween(times, gachaSource.MinGachaNumber, gachaSource.MaxGachaNumber) : times;
    }

    public static int GetCost(this Gacha gacha, int times) {
      if (gacha == null || gacha.Data == null) return 0;
      // A pull is free only when FreeGachaInterval is positive and NextFreeTime, compared with
      // local time, has passed; then any number of times costs 0.
      if (gacha.Data.FreeGachaInterval > 0 && gacha.NextFreeTime <= DateTime.Now)
        return 0;
      return gacha.Data.CostValue * times;
    }

  }

}
