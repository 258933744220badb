/*
 * Puts ItemSource rows built in code into SourceCache<ItemSource>: Items passes three rows, with
 * the Potion, Sword and Gem ids and different stack sizes, to Load, which keys each row by its
 * SourceID.
 */
using System.Collections.Generic;
using System.Linq;
using CYMEZO.Game;
using DrasaNia.Framework;

namespace Game.Tests
{
    /// <summary>A few table rows put into SourceCache the way ClientHelper.LoadSource does after reading a table.</summary>
    public static class Rows
    {
        public const int Potion = 3001, Sword = 3002, Gem = 3003;

        public static void Load<T>(params T[] rows) where T : ISource, new()
        {
            // ToDictionary throws on two rows with the same SourceID, so every row passed must
            // have its own id.
            SourceCache<T>.InitializeSourceTable(rows.ToDictionary(r => r.SourceID), 0);
        }

        public static void Items()
        {
            Load(
                new ItemSource { ItemID = Potion, Name = "Potion", MaxStackNumber = 10, Price = 5 },
                new ItemSource { ItemID = Sword, Name = "Sword", MaxStackNumber = 1, SlotType = ItemEquipSlotType.Weapon, Price = 100 },
                new ItemSource { ItemID = Gem, Name = "Gem", MaxStackNumber = 99 });
        }
    }
}
