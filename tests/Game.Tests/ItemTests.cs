/*
 * Builds small bags by hand, mostly from At, runs the bag calls on them as extension methods on
 * List<Item>, and checks the counts, slot keys and track lists that come back. The assertions take
 * a potion stack to hold 10, a sword to take a slot of its own, and null entries to be empty
 * slots.
 */
using System.Collections.Generic;
using System.Linq;
using CYMEZO.Game;
using Xunit;

namespace Game.Tests
{
    /// <summary>The bag rules of ItemHelper (CYMEZO/Game/GamerHelper.Item.cs): stacking, adding, removing, room.</summary>
    public class ItemTests
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so Rows.Items() runs before each one.
        /// </summary>
        public ItemTests()
        {
            Rows.Items();
        }

        static Item At(int slot, int itemID, int number)
        {
            return new Item { SlotKey = slot, ItemID = itemID, Number = number };
        }

        [Fact]
        public void AddingTopsUpTheStackThenOpensFullStacksAfterTheHighestSlot()
        {
            // 8 potions in slot 0 plus 25 more makes 33. Slot 0 takes 2 to reach 10, and the other
            // 23 become 10, 10 and 3 in slots 1 to 3.
            var bag = new List<Item> { At(0, Rows.Potion, 8) };
            var track = new List<Item>();
            bag[0].IsTradable = true;

            bag.AddItem(new Item(Rows.Potion, 25) { IsTradable = true }, track);

            Assert.Equal(new[] { 10, 10, 10, 3 }, bag.Select(i => i.Number));
            Assert.Equal(new[] { 0, 1, 2, 3 }, bag.Select(i => i.SlotKey));
            // Track holds the stack that was topped up and the three new stacks.
            Assert.Equal(4, track.Count);
            Assert.All(bag, i => Assert.True(i.IsTradable));

            // A bag of empty slots alone starts at slot 0.
            var empty = new List<Item> { null };
            empty.AddItem(new Item(Rows.Potion, 3));
            // The null stays at index 0, so the new stack is appended at index 1 and still gets
            // slot key 0.
            Assert.Equal(0, empty[1].SlotKey);

            // A stack whose slot key runs past the list's count, after removals, is topped up too.
            var gapped = new List<Item> { At(4, Rows.Potion, 8) };
            gapped.AddItem(new Item(Rows.Potion, 2));
            Assert.Equal(10, gapped.Single().Number);
        }

        [Fact]
        public void AnUnstackableItemTakesASlotEach()
        {
            var bag = new List<Item> { At(0, Rows.Sword, 1) };

            // One sword held and two added give three stacks of 1.
            bag.AddItem(new Item(Rows.Sword, 2));

            Assert.Equal(new[] { 1, 1, 1 }, bag.Select(i => i.Number));
            Assert.Equal(3, bag.Count(Rows.Sword));
        }

        [Fact]
        public void AddedEquipmentKeepsItsEquipData()
        {
            var bag = new List<Item>();
            var sword = new Item(Rows.Sword) { EquipData = new ItemEquipData { PowerUpLevel = 3 } };
            sword.EquipData.AttributeList.Add(new AttributeValue(AttributeType.MaxHitPoint, 12));

            bag.AddItem(sword);

            Assert.True(bag.Single().IsEquip);
            Assert.Equal(3, bag.Single().EquipData.PowerUpLevel);
            Assert.Equal(12, bag.Single().EquipData.AttributeList.Single().Value);
        }

        [Fact]
        public void RemovingTakesFromEachStackInTurnAndDropsEmptiedStacks()
        {
            // An empty slot and a placeholder (item 0) lie among the stacks; the clean-up drops the placeholder alone.
            var bag = new List<Item> { At(0, Rows.Potion, 4), null, At(1, Rows.Gem, 1), At(2, Rows.Potion, 10), At(3, 0, 0) };
            var track = new List<Item>();

            // Asking for 6 potions empties slot 0's 4, then takes 2 from slot 2, which leaves 8.
            // Track records 4 and 2 under slot keys 0 and 2.
            bag.RemoveItem(Rows.Potion, 6, ref track);
            bag.CleanUp();

            // The emptied stack leaves a null in its place. GetAll skips nulls, so only the gem
            // and the remaining potions are listed.
            Assert.Null(bag[0]);
            Assert.Equal(new[] { 1, 2 }, bag.GetAll().Select(i => i.SlotKey));
            Assert.Equal(8, bag.GetItemBySlotKey(2).Number);
            Assert.Equal(new[] { 4, 2 }, track.Select(i => i.Number));
            Assert.Equal(new[] { 0, 2 }, track.Select(i => i.SlotKey));
        }

        [Fact]
        public void RemovingMoreThanAStackHoldsRemovesOnlyWhatItHolds()
        {
            var bag = new List<Item> { At(0, Rows.Potion, 4) };

            // The call returns the 4 it removed, not the 9 it was asked for.
            Assert.Equal(4, bag.RemoveItem(bag[0], 9));
            Assert.Empty(bag);
        }

        [Fact]
        public void StackingMergesEqualItemsUpToTheMaxStack()
        {
            var list = new List<Item> { new Item(Rows.Potion, 6), new Item(Rows.Gem, 1), new Item(Rows.Potion, 7) };

            List<Item> stacked = list.StackItems();

            Assert.Equal(new[] { Rows.Potion, Rows.Gem, Rows.Potion }, stacked.Select(i => i.ItemID));
            // 6 and 7 potions give a full 10 in the first place and 3 after the gem.
            Assert.Equal(new[] { 10, 1, 3 }, stacked.Select(i => i.Number));
        }

        [Fact]
        public void TheBagIsFullWhenNewItemsNeedMoreEmptySlotsThanRemain()
        {
            var bag = new List<Item> { At(0, Rows.Potion, 8), null };

            // 2 potions fill slot 0 and 10 fill the one empty slot. A 13th potion would need a
            // second empty slot.
            Assert.False(bag.IsFull(new Item(Rows.Potion, 12)));
            Assert.True(bag.IsFull(new Item(Rows.Potion, 13)));
            // The sword and the gem need two empty slots, and only one remains.
            Assert.True(bag.IsFull(new List<Item> { new Item(Rows.Sword), new Item(Rows.Gem) }));

            // A tradable stack of the same id gives no room to an untradable item, nor takes any.
            bag.Insert(1, At(1, Rows.Potion, 10));
            bag[1].IsTradable = true;
            // The 12 still fit: 2 go to slot 0 and 10 to the empty slot, which now sits at index
            // 2.
            Assert.False(bag.IsFull(new Item(Rows.Potion, 12)));
        }
    }
}
