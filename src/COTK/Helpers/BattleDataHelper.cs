/*
 * Extension methods for BattleData: keep one serialized copy as a binary file in the data folder,
 * and total the money and experience in its resource loot.
 */
using System;
using OBRONEX.BundleManager;
using DrasaNia.Framework;
using CYMEZO.UIData;
using COTK.Models;
using CYMEZO.Game;

namespace COTK.Helpers
{
  public static class BattleDataHelper
  {
    /// <summary>
    /// Every archive method uses this one relative name, so only one battle is stored at a time,
    /// and each Save replaces the last one.
    /// </summary>
    private readonly static string SAVE_PATH = "bin001.dat";

    public static void Save(this BattleData data) {
      var temp = SerializationHelper.Serialize<BattleData>(data);
      BundleFileUtils.writeFileByByte(BattleDataHelper.SAVE_PATH, temp);
    }

    /// <summary>
    /// The receiver is ignored; the result is a new object read back from the file.
    /// </summary>
    public static BattleData Load(this BattleData data) {
      var temp = BundleFileUtils.loadFileByByte(BattleDataHelper.SAVE_PATH);
      return SerializationHelper.Deserialize<BattleData>(temp);
    }

    public static bool HasArchive(this BattleData data) {
      return BundleFileUtils.checkFileExist(BattleDataHelper.SAVE_PATH);
    }

    public static void ClearArchive(this BattleData data) {
      BundleFileUtils.deleteFile(BattleDataHelper.SAVE_PATH);
    }

    public static int GetMoney(this BattleData data)
    {
      var total = 0;
      // Only loot of type Money counts; an empty loot list gives 0.
      foreach (var loot in data.resourceLoot)
      {
        if (loot.Type == GameValueType.Money)
        {
          total += loot.Value;
        }
      }
      return total;
    }

    /// <summary>
    /// Same sum as GetMoney, but only for Exp loot.
    /// </summary>
    public static int GetExp(this BattleData data)
    {
      var total = 0;
      foreach (var loot in data.resourceLoot)
      {
        if (loot.Type == GameValueType.Exp)
        {
          total += loot.Value;
        }
      }
      return total;
    }
  }

}
