  /*
   * Adds experience to an IExpUser and raises its level, treating Exp as a running total compared
   * against Calculation's per-level thresholds.
   */
  using UnityEngine;

namespace CYMEZO.Game {
  public static class ExpHelper {

    /// <summary>
    /// Returns the number of levels gained. Exp is added only below MaxLevel, and once MaxLevel is
    /// reached Exp is reset to the threshold for the current level.
    /// </summary>
    public static int GainExp<T>(this T user, int exp, ExpType expType = ExpType.Curve, CurveValue curve = null) where T : IExpUser {
      var originalLevel = user.Level;
      if (user.Level < user.MaxLevel) {
        user.Exp += exp;
        LevelUp<T>(user, expType, curve);
      }
      if (user.Level >= user.MaxLevel) {
        user.Exp = Calculation.Instance().GetLevelExp(user.Level, expType, curve, user.MaxLevel);
      }
      return user.Level - originalLevel;
    }

    /// <summary>
    /// Rises one level per recursive call while Exp reaches the next level's threshold. With
    /// thresholds of 100 and 300, Exp 250 from level 1 stops at level 2. A threshold of 0 or less
    /// halts the climb.
    /// </summary>
    private static void LevelUp<T>(this T user, ExpType expType, CurveValue curve = null) where T : IExpUser {
      var requiredExp = Calculation.Instance().GetLevelExp(user.Level + 1, expType, curve, user.MaxLevel);
      if (user.Level < user.MaxLevel && user.Exp >= requiredExp && requiredExp > 0) {
        user.Level++;
        LevelUp<T>(user, expType, curve);
      }
    }

  }

}
